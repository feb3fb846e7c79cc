// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: parts attached to a GameObject; a MonoBehaviour gets the engine's messages and runs coroutines.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        // Unity 4's shortcut to the legacy Animation on the same object.
        public Animation animation
        {
            get { return gameObject.GetComponent<Animation>(); }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // Its part of the owner's destruction: messages, then the mark.
        internal virtual void Release()
        {
            destroyed = true;
        }

        internal override void DestroyNow()
        {
            if (destroyed || this is Transform)
            {
                return;
            }
            Release();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabled_ = true;

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (enabled_ != value)
                {
                    enabled_ = value;
                    EnabledChanged();
                }
            }
        }

        internal virtual void EnabledChanged()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        // OnEnable has run and OnDisable not since: the behaviour is enabled on an active object in the scene.
        internal bool running;

        // Called when its object becomes active in the scene: Awake the first time, then OnEnable if enabled.
        internal void Wake()
        {
            if (destroyed)
            {
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Host.behaviours.Add(this);
                Messages.Call(this, "Awake");
            }
            EnabledChanged();
        }

        // Called when its object becomes inactive: its coroutines stop, then OnDisable.
        internal void Sleep()
        {
            StopAllCoroutines();
            if (running)
            {
                running = false;
                Messages.Call(this, "OnDisable");
            }
        }

        internal override void EnabledChanged()
        {
            if (!awoken || destroyed)
            {
                return;
            }
            if (enabled_ && !running && gameObject.activeInHierarchy)
            {
                running = true;
                Messages.Call(this, "OnEnable");
            }
            else if (!enabled_ && running)
            {
                running = false;
                Messages.Call(this, "OnDisable");
            }
        }

        internal override void Release()
        {
            Sleep();
            if (awoken && !destroyed)
            {
                Messages.Call(this, "OnDestroy");
            }
            base.Release();
        }

        // Runs the routine to its first yield now, then on as its yields allow, frame by frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.live || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        internal void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Host.coroutines)
            {
                if (coroutine.owner == this)
                {
                    coroutine.done = true;
                }
            }
        }
    }
}
