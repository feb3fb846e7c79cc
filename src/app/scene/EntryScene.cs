using com.quaretra.superstar.app.control;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// The first scene after Game: it goes on to the Title scene.
    /// </summary>
    public class EntryScene : Scene
    {
        protected override void OnOpen()
        {
            SetStateOpenScene(SceneControl.SCENE_TYPE.Title);
        }
    }
}
