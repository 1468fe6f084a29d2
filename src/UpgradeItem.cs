using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour
{
    public UpgradeType type;

    public Text level_label;
    public Text price_label;
    public GameObject buy_button;
    public Text money;

    // Use this for initialization
    void OnEnable ()
    {
        level_label.text = "LEVEL " + StaticData.Upgrades[StaticData.SelectedTrain][type].level;
        UpdateButton();
        money.text = StaticData.gold.ToString();
    }

    /// <summary>
    /// Does nothing when gold is below the current price. Otherwise it charges, raises the level
    /// both in Upgrades and in the train's upgrade_level, then saves. Load rebuilds Upgrades from
    /// upgrade_level, so the two must move together.
    /// </summary>
    public void BuyClick()
    {
        if (StaticData.gold < GetPrice)
            return;

        StaticData.gold -= GetPrice;
        StaticData.Upgrades[StaticData.SelectedTrain][type].level++;
        StaticData.trains[StaticData.SelectedTrain].upgrade_level[type]++;
        UpdateButton();
        money.text = StaticData.gold.ToString();
        StaticData.Save();
    }

    int GetPrice
    {
        get {  return StaticData.Upgrades[StaticData.SelectedTrain][type].prices[StaticData.Upgrades[StaticData.SelectedTrain][type].level]; }
    }

    /// <summary>
    /// At the last level (prices.Length - 1) the button is hidden instead of priced; below it, it is
    /// shown. The label adds 1, so stored level 0 reads LEVEL 1.
    /// </summary>
    void UpdateButton()
    {
        if (StaticData.Upgrades[StaticData.SelectedTrain][type].level == StaticData.Upgrades[StaticData.SelectedTrain][type].prices.Length - 1)
            buy_button.SetActive(false);
        else
        {
            buy_button.SetActive(true);
            price_label.text = GetPrice.ToString();
        }

        level_label.text = "LEVEL " + (StaticData.Upgrades[StaticData.SelectedTrain][type].level + 1).ToString();
    }
}
