/*
 * Makes the caster sneak for about ten seconds, measured in lock-step turns rather than frame
 * time. The local player sees the caster at half opacity, and others see the caster fully hidden.
 * Update ends the effect once enough turns have passed.
 */
using UnityEngine;

public class Skill_Sneak : Skill {

    private int totalTurn;
    private int startTurn;

    protected override void Start()
    {
        base.Start();
    }
    protected override void Update() {
        base.Update();

        // cast must set startTurn and totalTurn before the first Update. With both still at zero,
        // this check passes for any non-negative turn index.
        if (LockStepController.current.playTurnIdx >= startTurn + totalTurn)
        {
            end();
        }
    }
    public override void cast()
    {
        // Leaves any sneak already active before entering the new one.
        caster.exitSneak();
        caster.enterSneak(this);

        if (caster.playerId == UserData.current.userId)
        {
            caster.changeRendererAlpha(0.5f);
        }
        else
        {
            caster.changeRendererAlpha(0f);
            caster.nameBoard.hide();
        }

        GameObject effectPrefab = CommonUI.loadPrefabFromAssetBundle("Effects", "SkillEffect_800017_Sneak");
        if (effectPrefab != null)
        {
            GameObject go = Instantiate(effectPrefab);
			go.transform.position = transform.position;
            Destroy(go, 2f);
        }

        if (CommonUI.isObjectInView(gameObject))
        {
            AudioPlayer.current.playSound("SkillSound_Dodge", 0.3f);
        }

        startTurn = LockStepController.current.playTurnIdx;
        // Converts ten seconds into whole turns, rounding down. A turnInterval of 0.1 gives 100
        // turns, and 0.3 gives 33.
        totalTurn = (int)(10f / LockStepController.current.turnInterval);
    }
    public void end()
    {
        GameObject effectPrefab = CommonUI.loadPrefabFromAssetBundle("Effects", "SkillEffect_800017_Sneak");
        if (effectPrefab != null)
        {
            GameObject go = Instantiate(effectPrefab);
			go.transform.position = transform.position;
            Destroy(go, 2f);
        }

        // Destroy takes effect only at the end of the frame. Disabling the component first stops
        // Update from calling end again in the meantime.
        this.enabled = false;

        Destroy(gameObject);

        caster.updateRendererAlpha();
    }
}
