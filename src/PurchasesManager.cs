using UnityEngine;

/// <summary>
/// The saved purchase flag (ads removed). Nothing in the game records a purchase, so it stays 0.
/// </summary>
public class PurchasesManager : MonoBehaviour
{
    public int GetPlayerPurchased()
    {
        return PlayerPrefs.GetInt("PlayerPurchased", 0);
    }
}
