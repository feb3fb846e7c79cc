/*
 * Abstract base shared by the main screens; its two private helpers enable or disable every
 * UIPanel on this object and its active children.
 */
using UnityEngine;

namespace com.quaretra.superstar.app.view {
	public abstract class MainView : View {
		
		protected MainView() {
		}
		
		private void ShowPanels() {
			UIPanel[] panels = this.gameObject.GetComponentsInChildren<UIPanel>();
			foreach(UIPanel panel in panels) {
				panel.enabled = true;
			}
		}
		
		private void HidePanels() {
			UIPanel[] panels = this.gameObject.GetComponentsInChildren<UIPanel>();
			foreach(UIPanel panel in panels) {
				panel.enabled = false;
			}
		}
	}
}
