/*
 * Produces a bob offset: a caller runs DoBobCycle as a coroutine and reads Offset, which eases
 * from 0 to BobAmount over BobDuration seconds, then back.
 */
using System;
using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    [Serializable]
    public class LerpControlledBob
    {
        public float BobDuration;
        public float BobAmount;

        private float m_Offset = 0f;

        
        // provides the offset that can be used
        public float Offset()
        {
            return m_Offset;
        }


        public IEnumerator DoBobCycle()
        {
            // make the camera move down slightly
            float t = 0f;
            while (t < BobDuration)
            {
                // Halfway through, t/BobDuration is 0.5, so with a BobAmount of 0.1 the offset is
                // 0.05.
                m_Offset = Mathf.Lerp(0f, BobAmount, t/BobDuration);
                t += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }

            // make it move back to neutral
            t = 0f;
            while (t < BobDuration)
            {
                m_Offset = Mathf.Lerp(BobAmount, 0f, t/BobDuration);
                t += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            // The loop exits before t reaches BobDuration, so the last written value is not
            // exactly 0; this line sets it.
            m_Offset = 0f;
        }
    }
}
