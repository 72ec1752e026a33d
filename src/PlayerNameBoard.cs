using UnityEngine;

/// <summary>
/// The board that follows a player's head: his name, and a short-lived text for a dodge, a hit or
/// a heal.
/// </summary>
public class PlayerNameBoard : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel hintLabel;
    public float hintDuration = 1f;

    /// <summary>
    /// Set by the player that creates the board. A property, so no editor wiring fills it.
    /// </summary>
    public Player owner { get; set; }

    float hintEndTime;

    void Start()
    {
        if (owner != null && owner.playerInfo != null)
        {
            nameLabel.text = owner.playerInfo.nickname;
        }
        hintLabel.text = string.Empty;
    }

    void Update()
    {
        if (hintEndTime > 0f && Time.time >= hintEndTime)
        {
            hintLabel.text = string.Empty;
            hintEndTime = 0f;
        }
    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    public void showDodge()
    {
        showHint(Localization.Get("ui_dodge"));
    }

    public void showCriticalDamage(int damage)
    {
        showHint(string.Format("-{0}!", damage));
    }

    public void showNormalDamage(int damage)
    {
        showHint(string.Format("-{0}", damage));
    }

    public void showHeal(int heal)
    {
        showHint(string.Format("+{0}", heal));
    }

    void showHint(string text)
    {
        hintLabel.text = text;
        hintEndTime = Time.time + hintDuration;
    }
}
