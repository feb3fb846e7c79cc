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

        public void Open(MainView view)
        {
            throw new NotImplementedException();
        }

        public void Close()
        {
            throw new NotImplementedException();
        }

        public void Update()
        {
            throw new NotImplementedException();
        }

        public void Back()
        {
            throw new NotImplementedException();
        }

        public void AppSuspend()
        {
            throw new NotImplementedException();
        }

        public void AppResume()
        {
            throw new NotImplementedException();
        }

        public void SetState(long state)
        {
            throw new NotImplementedException();
        }

        public void SetState(Enum state)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs the task every frame while the current state lasts.
        /// </summary>
        public void StateTask(Action task)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Leaves this scene for another one through SceneControl.OpenScene.
        /// </summary>
        public void SetStateOpenScene(SceneControl.SCENE_TYPE sceneId, SceneControl.OnOpenChanging changing = null, SceneControl.OnOpenComplete callback = null)
        {
            throw new NotImplementedException();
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
