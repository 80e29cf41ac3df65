using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's UI; shows the money total in its counter.
/// </summary>
public class Menu : MonoBehaviour
{
    public Text moneyText;

    public void UpdateMoneyCounter(int money)
    {
        moneyText.text = money.ToString();
    }
}
