using System;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// Drives InventoryView: the player's groups and cards.
    /// </summary>
    public class InventoryScene : Scene
    {
        protected override void OnOpen()
        {
            throw new NotImplementedException();
        }
    }
}
