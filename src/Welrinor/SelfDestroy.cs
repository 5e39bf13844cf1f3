using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Use this for placeholder object. Like chain connector, textspopups, etc.
    /// Along with the WelrinorObjectPool, you can destroy and reuse to lessen the effect of Instantiate in editor and device.
    /// </summary>
    public class SelfDestroy : MonoBehaviour
    {
        public enum KillType
        {
            DESTROY,
            DEACTIVATE
        }

        public float life;
        public KillType killType;

        private bool isStarted;

        public void Initialize(float life, KillType killType = KillType.DESTROY)
        {
            this.life = life;
            this.killType = killType;
        }

        void Start()
        {
            isStarted = true;
            Kickoff();
        }

        void OnEnable()
        {
            if (isStarted)
            {
                Kickoff();
            }
        }

        void Kickoff()
        {
            if (killType == KillType.DESTROY)
            {
                Destroy(gameObject, life);
            }
            else if (killType == KillType.DEACTIVATE)
            {
                Invoke("DeActivateMe", life);
            }
        }

        void DeActivateMe()
        {
            gameObject.SetActive(false);
        }
    }
}
