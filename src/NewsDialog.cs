/// <summary>
/// Shows a localized news message with up to three pack purchase buttons. InitData stores the
/// message key and pack list, shows or hides the buttons by pack count, and fills each visible
/// button with an icon, name, cost, pack id and discount flag. It then asks the optional draggable
/// panel to reinitialize. ReShowNews hands the stored key and packs back to GuiManager.ShowNews, so
/// it depends on InitData having run first; until then both fields are null.
/// </summary>
public class NewsDialog : UnityBehaviour
{
	public TabGridElement buttonCenter;
	public TabGridElement buttonLeft;
	public TabGridElement buttonRigdth;
	public NewsTabGridContainer parentBuyButtons;
	public UILocalize message;

	string messageKey;
	PackName[] packs;

	public DraggablePanel	panel;

	/// <summary>
	/// Инициализация новостей
	/// </summary>
	public void InitData(string messageKey, PackName[] packs)
	{
		// A null list is treated as empty, so every button is hidden and the stored packs field is
		// never null after this call.
		if (packs == null) 
		{
			packs = new PackName[0];
		}

		message.key = messageKey;
		this.messageKey = messageKey;
		this.packs = packs;


		// There is no default case, so four or more packs leave the buttons' visibility and
		// contents as they were.
		switch (packs.Length)
		{
			case 0:
				UnityBehaviour.Active(buttonCenter.gameObject, false, true);
				UnityBehaviour.Active(buttonLeft.gameObject, false, true);
				UnityBehaviour.Active(buttonRigdth.gameObject, false, true);
				break;
			case 1:
				UnityBehaviour.Active(buttonCenter.gameObject, true, true);
				UnityBehaviour.Active(buttonLeft.gameObject, false, true);
				UnityBehaviour.Active(buttonRigdth.gameObject, false, true);
				PackName p0 = packs[0];
				Pack packInfo = PackHelper.GetPackInfo(p0);

				// A pack counts as money when Sl is positive and it has neither modifiers nor
				// weapons; for example, Sl 100 with a non-null Weapons still gets
				// "pack_icon_small".
				bool isMoney = packInfo.Sl > 0 && packInfo.PackModifiers == null && packInfo.Weapons == null;
				buttonCenter.SetInfoConsumable(parentBuyButtons, isMoney ? "money_pack" : "pack_icon_small", packInfo.Name, PriceManager.GetPackCost(p0), (int)p0, true, PriceManager.IsPackDiscount(p0));
				break;
			case 2:
				// With two packs the center button is hidden and the packs fill the left and right
				// buttons.
				UnityBehaviour.Active(buttonCenter.gameObject, false, true);
				UnityBehaviour.Active(buttonLeft.gameObject, true, true);
				UnityBehaviour.Active(buttonRigdth.gameObject, true, true);
				PackName lp0 = packs[0];
				Pack pi0 = PackHelper.GetPackInfo(lp0);

				bool isMoney_bp0 = pi0.Sl > 0 && pi0.PackModifiers == null && pi0.Weapons == null;
				buttonLeft.SetInfoConsumable(parentBuyButtons, isMoney_bp0 ? "money_pack" : "pack_icon_small", pi0.Name, PriceManager.GetPackCost(lp0), (int)lp0, true, PriceManager.IsPackDiscount(lp0));

				PackName lp1 = packs[1];
				Pack pi1 = PackHelper.GetPackInfo(lp1);

				bool isMoney_bp1 = pi1.Sl > 0 && pi1.PackModifiers == null && pi1.Weapons == null;
				buttonRigdth.SetInfoConsumable(parentBuyButtons, isMoney_bp1 ? "money_pack" : "pack_icon_small", pi1.Name, PriceManager.GetPackCost(lp1), (int)lp1, true, PriceManager.IsPackDiscount(lp1));
				break;
			case 3:
				// With three packs, array order maps to left, center, right, so packs[1] lands on
				// the center button.
				UnityBehaviour.Active(buttonCenter.gameObject, true, true);
				UnityBehaviour.Active(buttonLeft.gameObject, true, true);
				UnityBehaviour.Active(buttonRigdth.gameObject, true, true);
				PackName p30 = packs[0];
				Pack pi30 = PackHelper.GetPackInfo(p30);

				bool isMoney_30 = pi30.Sl > 0 && pi30.PackModifiers == null && pi30.Weapons == null;
				buttonLeft.SetInfoConsumable(parentBuyButtons, isMoney_30 ? "money_pack" : "pack_icon_small", pi30.Name, PriceManager.GetPackCost(p30), (int)p30, true, PriceManager.IsPackDiscount(p30));

				PackName p31 = packs[1];
				Pack pi31 = PackHelper.GetPackInfo(p31);

				bool isMoney_31 = pi31.Sl > 0 && pi31.PackModifiers == null && pi31.Weapons == null;
				buttonCenter.SetInfoConsumable(parentBuyButtons, isMoney_31 ? "money_pack" : "pack_icon_small", pi31.Name, PriceManager.GetPackCost(p31), (int)p31, true, PriceManager.IsPackDiscount(p31));

				PackName p32 = packs[2];
				Pack pi32 = PackHelper.GetPackInfo(p32);

				bool isMoney_32 = pi32.Sl > 0 && pi32.PackModifiers == null && pi32.Weapons == null;
				buttonRigdth.SetInfoConsumable(parentBuyButtons, isMoney_32 ? "money_pack" : "pack_icon_small", pi32.Name, PriceManager.GetPackCost(p32), (int)p32, true, PriceManager.IsPackDiscount(p32));
				break;
		}

		// The reinit request comes after the buttons are toggled, so the panel picks up the new
		// layout.
		if (panel != null) {
			panel.SetNeedReinit();
		}
	}

	public void ReShowNews() {
		GuiManager.ShowNews(messageKey, packs);
	}
}
