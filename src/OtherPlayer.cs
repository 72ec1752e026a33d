/*
 * Represents a remote player. It tags itself, keeps its name board hidden except for a few seconds
 * after taking damage, and on night stages adds a fog-of-war component so it is hidden in fog.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using Com.Game.Module;

public class OtherPlayer : Player
{
    [Header("OtherPlayer")]
    public OtherPlayerAI ai;

    protected override void Awake()
    {
        base.Awake();
        gameObject.tag = "OtherPlayer";
    }
    protected override void Start()
    {
        base.Start();

        nameBoard.hide();

        // The fog hider is skipped when running in the macOS editor.
        if(Application.platform != RuntimePlatform.OSXEditor)
        {
            if (sceneCtrl.isNightStage())
            {
                FoW.ChildrenHideInFog hider = gameObject.AddComponent<FoW.ChildrenHideInFog>();
                hider.minFogStrength = 0;
            }
        }
    }

    protected override void Update()
    {
        base.Update();

    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override bool hurt(int damage, Player byPlayer, bool miss, bool critical)
    {
        bool ret = base.hurt(damage, byPlayer, miss, critical);

        // Cancelling the pending hide first restarts the three-second timer, so hits at 0 s and 2
        // s keep the board visible until 5 s.
        CancelInvoke("hideNameboard");
        nameBoard.show();
        Invoke("hideNameboard", 3);

        return ret;
    }
    private void hideNameboard()
    {
        if (nameBoard != null)
        {
            nameBoard.hide();
        }
    }
}
