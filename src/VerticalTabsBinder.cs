/*
 * Switches between tab pages by name. Each select button shows the page whose GameObject has the
 * same name and hides all the others. It also recolors the buttons so only the clicked one has the
 * selected color.
 */
using System.Linq;
using UnityEngine;

public class VerticalTabsBinder : BinderBase
{
	public dfPanel[] TabPages;
	public dfButton[] SelectButtons;
	public Color32 SelectedButtonColor;
	public Color32 DeselectedButtonColor;
	public dfButton DefaultTab;
	
	public void Awake() {
		foreach (var tabPage in TabPages) {
			tabPage.gameObject.SetActive(true);
		}
	}

	public override void Initialize()
	{
		base.Initialize();
		
		foreach (var selectButton in SelectButtons) {
			// A copy made on each pass, so each click handler captures its own button rather than
			// the loop variable.
			dfButton buttonClosure = selectButton;
			selectButton.Click += delegate(dfControl control, dfMouseEventArgs mouseEvent) { ShowTabPage(buttonClosure); };
		}

		foreach (var tabPage in TabPages) {
			tabPage.MakePixelPerfect();
		}
		
		ShowTabPage(DefaultTab);
	}

	public void ShowMyTracks()
	{
		var myTracksButton = SelectButtons.FirstOrDefault(button => button.name == "My Tracks");

		if (myTracksButton != null) {
			ShowTabPage(myTracksButton);
		} else {
			DebugUtility.LogError("Could not find My Tracks tab button");
		}
	}
	
	private void ShowTabPage(dfButton clickedButton)
	{
		TabPages.ForEach(panel => panel.IsVisible = false);
		
		// First throws when no page shares the button's name, and by then all pages are already
		// hidden.
		var tab = TabPages.First(panel => panel.name == clickedButton.name);
		tab.IsVisible = true;
		
		SelectButtons.ForEach(button => button.NormalBackgroundColor = DeselectedButtonColor);
		
		clickedButton.NormalBackgroundColor = SelectedButtonColor;
	}
}
