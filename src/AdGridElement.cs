/*
 * Shows one advertised app as a grid tile and offers to open its store page. SetAdProduct fills
 * the title key, icon sprite and cost label from the product. RefreshInstallInfo turns the
 * platform install check into IsInstalled. A click that did not end a drag shows a confirmation
 * alert whose Yes button runs OpenMarket.
 */
using System;
using UnityEngine;

[AddComponentMenu("Gui/Element/Ad grid element")]
public class AdGridElement : ContainerElementBase
{
    public UISprite iconProduct;
    public UILocalize productCostLabel;
    public UILocalizeExtend productTitleLabel;
    public GameObject costParent;
    public bool NotProduct = false;

    private ProductInstallInfo isInstalled;

    public AdProduct Product { get; private set; }

    public int ProductCost { get; private set; }

    public ProductInstallInfo IsInstalled
    {
        get { return isInstalled; }
    }

    public override void Init()
    {
    }

    public void SetAdProduct(AdProduct product, int cost, bool notProduct = false)
    {
        NotProduct = notProduct;

        // When notProduct is set, Product, the cost and the labels keep their earlier values, and
        // OnClick does nothing.
        if (!notProduct)
        {
            Product = product;
            ProductCost = cost;
            // The cost is written straight into the localize key, so a cost of 50 gives the key
            // "+50 ".
            productCostLabel.key = "+" + ProductCost + " ";

            // A product that has no case here leaves the title key and the icon unchanged.
            switch (product)
            {
                case AdProduct.Chaos:
                    productTitleLabel.key = "dwnld_chaos";
                    iconProduct.spriteName = "CHAOS";
                    break;

                case AdProduct.Sumo:
                    productTitleLabel.key = "dwnld_sumo";
                    iconProduct.spriteName = "SUMO";
                    break;

                case AdProduct.HeliPedia:
                    productTitleLabel.key = "dwnld_helipedia";
                    iconProduct.spriteName = "HELIPEDIA";
                    break;
            }
        }
    }

    public void RefreshInstallInfo()
    {
        int result = PackageInfo.IsApplicationInstalled(Product);

        // Any result other than -1, 0 or 1 leaves IsInstalled at its earlier value.
        switch (result)
        {
            case -1:
                isInstalled = ProductInstallInfo.NotInstalled;
                break;

            case 0:
                isInstalled = ProductInstallInfo.InstalledFromAnotherSource;
                break;

            case 1:
                isInstalled = ProductInstallInfo.Installed;
                break;
        }
    }

    public void OpenMarket() {
        // Each known product opens its own store listing URL. Any other value opens nothing.
        switch (Product)
        {
            case AdProduct.Chaos:
                Application.OpenURL("market://details?id=com.drasalor.chaosarena");
                break;

            case AdProduct.Sumo:
                Application.OpenURL("market://details?id=com.drasalor.sumo");
                break;

            case AdProduct.HeliPedia:
                Application.OpenURL("market://details?id=com.skyjetinter.helipedia");
                break;
        }
    }

    protected override void OnClick()
    {
        // The base class sets dragged while a press turns into a drag, so releasing after a scroll
        // does not raise the alert.
        if (!dragged && !NotProduct)
        {
            string message = String.Format(Localization.Get("buy_and_install"), AdContainer.AdProductToString(Product), ProductCost);
            // The localized format receives the product's display name as {0} and the cost as {1}.
            // The No button has no action attached.
            GuiManager.ShowAlert("buy_and_install_caption", message, new string[2] { "Yes", "No" }, new Action[2] { OpenMarket, null});
        }
    }
}
