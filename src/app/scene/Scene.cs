using System;
using System.Collections.Generic;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// Base of the scenes that SceneControl builds: drives the scene's main view through a state
    /// machine (SetState, StateTask) and passes back, suspend and resume to the subclass.
    /// </summary>
    public abstract class Scene
    {
        /// <summary>
        /// The main view of the scene's root object, given to Open.
        /// </summary>
        public MainView MainViewComponent { get; private set; }

        /// <summary>
        /// What the scene shows of the shared panels ("user-info", "notification", "floating-btn").
        /// </summary>
        public Dictionary<string, string> Capabilities { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The current state id.
        /// </summary>
        public long State { get; private set; }

        /// <summary>
        /// The state while the scene waits to be replaced; the scenes' own states count from 0.
        /// </summary>
        private const long STATE_OPEN_SCENE = -1;

        /// <summary>
        /// The tasks of the current state; SetState starts a new list.
        /// </summary>
        private List<Action> stateTasks = new List<Action>();

        public void Open(MainView view)
        {
            MainViewComponent = view;
            // The view's back button reaches the scene as the back key does.
            view.AddEvent((int)View.EVENT.BACK, (evt, go) => { Back(); });
            OnOpen();
        }

        public void Close()
        {
            stateTasks = new List<Action>();
            OnClose();
        }

        public void Update()
        {
            // A task that changes the state ends the round: the old state's tasks stop at once.
            List<Action> tasks = stateTasks;
            for (int i = 0; i < tasks.Count && tasks == stateTasks; i++)
            {
                tasks[i]();
            }
            OnUpdate();
        }

        public void Back()
        {
            OnBack();
        }

        public void AppSuspend()
        {
            OnAppSuspend();
        }

        public void AppResume()
        {
            OnAppResume();
        }

        public void SetState(long state)
        {
            State = state;
            stateTasks = new List<Action>();
        }

        public void SetState(Enum state)
        {
            SetState(Convert.ToInt64(state));
        }

        /// <summary>
        /// Runs the task every frame while the current state lasts.
        /// </summary>
        public void StateTask(Action task)
        {
            stateTasks.Add(task);
        }

        /// <summary>
        /// Leaves this scene for another one through SceneControl.OpenScene.
        /// </summary>
        public void SetStateOpenScene(SceneControl.SCENE_TYPE sceneId, SceneControl.OnOpenChanging changing = null, SceneControl.OnOpenComplete callback = null)
        {
            SetState(STATE_OPEN_SCENE);
            SceneControl.OpenScene(sceneId, callback, changing);
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnBack()
        {
        }

        protected virtual void OnAppSuspend()
        {
        }

        protected virtual void OnAppResume()
        {
        }
    }
}
