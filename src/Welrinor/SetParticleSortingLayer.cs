/*
 * At Start, puts renderers onto the sortingLayerName layer with sortingOrder. This covers the
 * renderer of a particle system found on this object or below it, every child renderer when
 * setAllChildRenderer is set, and the renderer of every child particle system when setAllChildPs
 * is set.
 */
using UnityEngine;

namespace Welrinor
{
	public class SetParticleSortingLayer : MonoBehaviour
	{
		public string sortingLayerName = "ParticleEffects";
		public int sortingOrder = 1;
        public bool setAllChildRenderer = true;

        public bool setAllChildPs;

        public bool ignoreTimeScale;
		private ParticleSystem myPs;

		void Start ()
		{
            if (myPs == null)
            {
                myPs = GetComponent<ParticleSystem>();
            }

            if(myPs == null)
            {
                myPs = GetComponentInChildren<ParticleSystem>();
            }

			if (myPs != null)
			{
                Set(myPs.GetComponent<Renderer>());
			}

            if (setAllChildRenderer)
            {
                var rendererArray = GetComponentsInChildren<Renderer>();

                foreach (var item in rendererArray)
                {
                    Set(item);
                }
            }

            if (setAllChildPs)
            {
                ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
                foreach (var ps in pss)
                {
                    Set(ps.GetComponent<Renderer>());
                }
            }
		}

        private void Set(Renderer r)
        {
            r.sortingLayerName = sortingLayerName;
            r.sortingOrder = sortingOrder;
        }

	    void Update()
	    {
	        if (ignoreTimeScale && myPs != null)
	        {
	            // Advancing by unscaled time keeps the effect running when Time.timeScale is
	            // slowed or zero; only the first system found, with its children, is driven this
	            // way.
	            myPs.Simulate(Time.unscaledDeltaTime, true, false);
	        }
	    }
    }
}
