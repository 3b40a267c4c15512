/*
 * Wraps a server reply for an ad record post: an int status, a message string, and the ad record
 * response data.
 */
using System;

namespace GiftFireHoseNetwork
{
    [Serializable]
    public class GiftFireHoseAdRecordOutput
    {
        public int status;
        public string msg;
        public GiftFireHoseAdRecordResponseModel data;
    }
}
