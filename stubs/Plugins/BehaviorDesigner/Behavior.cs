// Stand-in for Behavior Designer's Behavior: the component that owns a task tree. Its tree is
// written in its view, one child line per task (see BehaviorManager.LoadTree). It starts when
// enabled, and it pauses or stops when disabled.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        public bool startWhenEnabled = true;
        public bool pauseWhenDisabled = false;
        public bool restartWhenComplete = false;

        private BehaviorSource mBehaviorSource;
        private bool m_bStarted;
        internal bool m_bPaused;

        public BehaviorSource GetBehaviorSource()
        {
            if (mBehaviorSource == null)
            {
                mBehaviorSource = new BehaviorSource();
                mBehaviorSource.RootTask = BehaviorManager.LoadTree(this);
            }
            return mBehaviorSource;
        }

        public void Start()
        {
            m_bStarted = true;
            if (startWhenEnabled)
            {
                EnableBehavior();
            }
        }

        public void OnEnable()
        {
            if (m_bPaused || (m_bStarted && startWhenEnabled))
            {
                EnableBehavior();
            }
        }

        public void OnDisable()
        {
            DisableBehavior(pauseWhenDisabled);
        }

        public void EnableBehavior()
        {
            if (BehaviorManager.instance == null)
            {
                new GameObject("Behavior Manager").AddComponent<BehaviorManager>();
            }
            BehaviorManager.instance.enableBehavior(this);
        }

        public void DisableBehavior()
        {
            DisableBehavior(false);
        }

        public void DisableBehavior(bool pause)
        {
            if (BehaviorManager.instance != null)
            {
                BehaviorManager.instance.disableBehavior(this, pause);
            }
        }
    }
}
