/*
 * Drives the button for the skill tied to the skin in use. Start fills in its name, description,
 * icon and cooldown. A click queues a use-skill command through the lockstep controller and, if
 * the command is accepted, restarts two masks. Update animates those masks over the cooldown and
 * plays an effect and sound when it ends.
 */
using UnityEngine;

public class SkillBtn : MonoBehaviour
{
    public UISprite skillIcon;

    public UISprite cdMask;

    public UISprite unCdMask;

    public UILabel nameLabel;

    public UILabel descriptionLabel;

    public GameObject tipNode;

    public int skillId;

    public float cd;

    public bool isEnable;

    void Start()
    {
        skillId = SkinManager.sharedManager().getSkill(UserData.current.skinInUse);

        nameLabel.text = SkillManager.sharedManager().getName(skillId);
        descriptionLabel.text = SkillManager.sharedManager().getDescription(skillId);

        skillIcon.spriteName = string.Format("Skill_{0}", skillId);
        cd = SkillManager.sharedManager().getUseInterval(skillId);
    }

    void Update()
    {
        if (cdMask.fillAmount > 0)
        {
            // Both masks move by deltaTime / cd per frame, so with cd 8 they take eight seconds;
            // cdMask empties while unCdMask fills.
            cdMask.fillAmount -= Time.deltaTime / cd;
        }
        if (unCdMask.fillAmount < 1)
        {
            unCdMask.fillAmount += Time.deltaTime / cd;

            // Checked only inside the branch that raised the fill, so the effect and sound fire
            // once, on the frame the fill reaches 1.
            if (unCdMask.fillAmount >= 1f)
            {
                showCdFinishEffect();
                AudioPlayer.current.playSound("SkillCdFinish", 0.3f);
            }
        }
    }

    void OnClick()
    {
        if (!isEnable)
        {
            return;
        }
        // A cdMask above zero means the skill is still cooling down.
        if (cdMask.fillAmount > 0)
        {
            return;
        }

        LockStepCmd cmd = new LockStepCmd();
        cmd.playerId = UserData.current.userId;
        cmd.action = kLockStepAction.useSkill;
        // The skill id travels in targetId and the character's facing direction in offset.
        cmd.targetId = skillId;
        cmd.offset = Character.current.transform.forward;
        bool ret = LockStepController.current.addCmdToSendBuffer(cmd);
        if (ret)
        {
            // Use time and the masks change only when the send buffer accepted the command, so a
            // rejected click does not start a cooldown.
            Character.current.intervalDict[skillId] = Time.time;
            cdMask.fillAmount = 1;
            unCdMask.fillAmount = 0;
        }
    }

    void OnPress(bool val)
    {
        if (tipNode != null)
        {
            // Shows the tooltip only while the button is held.
            tipNode.SetActive(val);
        }
    }

    private void refresh()
    {
        float lastUseTime = 0;
        Character.current.intervalDict.TryGetValue(skillId, out lastUseTime);
        float timeElapsed = Time.time - lastUseTime;
        if (timeElapsed < cd)
        {
            cdMask.fillAmount = 1 - timeElapsed / cd;
            unCdMask.fillAmount = timeElapsed / cd;
        }
        else
        {
            cdMask.fillAmount = 0;
            unCdMask.fillAmount = 1;
        }
    }
    public void setEnable(bool val)
    {
        isEnable = val;
    }

    public void showCdFinishEffect()
    {
        GameObject prefab = CommonUI.loadPrefabFromAssetBundle("Effects", "UI_ModuleInstallEffect");
        if (null == prefab)
        {
            return;
        }

        GameObject efx = GameObject.Instantiate(prefab);
        CommonUI.addChild(gameObject, efx);
        efx.transform.localPosition = new Vector3(0, 4, 0);
        GameObject.Destroy(efx, 1f);
    }
}
