using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// The chosen skin, 0 to 5, kept in PlayerPrefs; 0 when none was chosen.
    /// </summary>
    public int getactivSkin()
    {
        return PlayerPrefs.GetInt("skin");
    }
}
