/*
 * Shows the run's counter, the kept money and the total, and the start, tip, win and lose panels.
 * The panel buttons call start_game, tip_continue and tip_double; a completed double video sets
 * the IsDouble flag that the next coinControl reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiManager : MonoBehaviour, ADCallback
{
    public static UiManager instance;
    public Text counter_text;
    public Text money_text;
    public Text total_text;
    public GameObject start_panel;
    public GameObject tip_panel;
    public GameObject win_panel;
    public GameObject lose_panel;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        money_text.text = PlayerPrefs.GetFloat("money").ToString("0.00");
    }
    public void counter_ui(float counter)
    {
        counter_text.text = counter.ToString("0.00");
    }
    public void hide_counter()
    {
        counter_text.gameObject.SetActive(false);
    }
    /// <summary>
    /// Adds to the money kept across runs and shows the new amount.
    /// </summary>
    public void increase_money(float money)
    {
        float kept = PlayerPrefs.GetFloat("money") + money;
        PlayerPrefs.SetFloat("money", kept);
        money_text.text = kept.ToString("0.00");
    }
    public void increase_total_money(float total)
    {
        total_text.text = total.ToString("0.00");
    }
    public void show_lose()
    {
        lose_panel.SetActive(true);
    }
    public void show_win()
    {
        win_panel.SetActive(true);
    }
    /// <summary>
    /// Stops time so the game waits on the tip panel; Player.Finish sets it back to 1.
    /// </summary>
    public void Tip()
    {
        tip_panel.SetActive(true);
        Time.timeScale = 0;
    }
    public void start_game()
    {
        start_panel.SetActive(false);
        FindObjectOfType<Player>().gamerun = true;
    }
    public void tip_continue()
    {
        tip_panel.SetActive(false);
        FindObjectOfType<Player>().Finish();
    }
    public void tip_double()
    {
        ADManager._instance.showVideo(this, 0);
    }
    public void onVideoComplete(int i)
    {
        PlayerPrefs.SetInt("IsDouble", 1);
    }
    public void onVideoFailed(int i)
    {
    }
    public void onVideoClose(int i)
    {
    }
    public void onVideoShow(int i)
    {
    }
}
