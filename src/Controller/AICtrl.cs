/*
 * Holds an array of AIMode entries set on the component and returns one by index.
 */
using UnityEngine;

namespace Controller
{
    public class AICtrl : MonoBehaviour
    {
        public AIMode[] aiMode;

        void Start()
        {

        }

        void OnEnable()
        {

        }
        void OnDisable()
        {


        }
        public AIMode GetAI(int aiNum)
        {
            // An index outside 0 to aiMode.Length - 1 throws IndexOutOfRangeException.
            return aiMode[aiNum];
        }
        // Update is called once per frame
        void Update()
        {

        }
    }
}
