/*
 * Store button that opens the shop. During a campaign it is greyed out and its collider is
 * disabled, so it cannot be clicked; otherwise it is white and clickable.
 */
using UnityEngine;

/// <summary>
   /// Button Store
   /// </summary>
[AddComponentMenu("Gui/Button/Button store")]
public class ButtonStore : UnityBehaviour {
	private Collider col;
	
	public UILabel lableText;
	public UISprite tiledSprite;
	public UISprite iconSprite;
	
	private bool checkCalled = false;
	
	private void Start() {
		col = collider;
	}
	
	private void OnClick() {
		GuiManager.ShowGUIScreen(GUIScreen.ShopScreen, true);
	}
	
	void OnEnable()
	{		
		// OnEnable can run before Start, while col is still null. In that case Check does nothing,
		// and Update retries it.
		Check();
	}
		
	private void OnDisable()
	{
		checkCalled = false;
	}	
	
	private void Update()
	{
		if(!checkCalled)
		{
			Check();
		}
	}
	
	/// <summary>
	/// Every colour change and the collider toggle wait until col, the tiled sprite and the label
	/// are all assigned.
	/// </summary>
	private void Check()
	{
		if(col != null  &&
		   tiledSprite != null  && 
		   lableText != null)
		{
			if (MissionManager.IsCampaign) {
				col.enabled = false;
				tiledSprite.color = Color.gray;
				lableText.color = Color.gray;
				iconSprite.color = Color.gray;
			} else {
				lableText.color = Color.white;
				tiledSprite.color = Color.white;
				iconSprite.color = Color.white;	
				col.enabled = true;
			}
			
			checkCalled = false;
		}
	}
}
