/*
 * Names the HTTP method string that GiftFireHose operations compare against.
 */
namespace GiftFireHoseNetwork {
    public static class GiftFireHoseConst {
        public const string POST = "POST";
    }
}
