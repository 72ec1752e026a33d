/*
 * Handles animation and attachments for a player character. Awake finds the mount transforms for
 * the weapon, helmet, breastplate, both boots and the fire point by fixed hierarchy paths.
 * Movement, hurt, death and dance run on animator layer 0, and attacks run on the layer named
 * UpLayer, so an attack can play over walking. Each init*Model method clears a mount, loads a
 * prefab from an asset bundle by id and attaches a new instance under the mount. It returns null
 * if the mount or the prefab is missing.
 */
using UnityEngine;

public class PlayerModel : Model
{
    protected const string keyActIdle = "Idle";
    protected const string keyActWalk = "Walk";
    protected const string keyActRun = "Run";
    protected const string keyActHurt = "Hurt";
    protected const string keyActDie = "Die";
    protected const string keyActDance = "Dance";
    public Player player;
    public Transform weaponPoint;
    public Transform helmetPoint;
    public Transform breastPlatePoint;
    public Transform bootPointLeft;
    public Transform bootPointRight;
    public Transform firePoint;

    protected override void Awake()
    {
        base.Awake();
        // If a path does not match the hierarchy, Transform.Find gives null. The init methods
        // check for this before using a mount.
        weaponPoint = transform.Find("Body/RightArm/RightHand/RightWeaponPoint/RightWeaponAdjustedPoint");
        helmetPoint = transform.Find("Body/Head/HelmetPoint/HelmetAdjustedPoint");
        breastPlatePoint = transform.Find("Body/BodyArmorPoint/BodyArmorAdjustedPoint");
        bootPointLeft = transform.Find("Body/LeftLeg/LeftFoot/LeftShoePoint/LeftShoeAdjustedPoint");
        bootPointRight = transform.Find("Body/RightLeg/RightFoot/RightShoePoint/RightShoeAdjustedPoint");
        firePoint = transform.Find("FirePoint");
    }

    public virtual bool isPlayingAttack()
    {
        // Reads animator layer 1 directly. Returns false while that layer is in a transition, so
        // blending into or out of an attack does not count as playing.
        if (null == animator) return false;
        if (animator.GetCurrentAnimatorStateInfo(1).IsTag("Attack") && !animator.IsInTransition(1))
        {
            return true;
        }
        return false;
    }

    public virtual void idle()
    {
        animator.SetBool("walking", false);
        AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // Idle does not replace a Dance or Hurt state already playing, so those finish first. The
        // walking flag is cleared in every case.
        if (!animatorStateInfo.IsName(keyActIdle) && !animatorStateInfo.IsName(keyActDance) && !animatorStateInfo.IsName(keyActHurt))
        {
            playAct(keyActIdle, 0);
        }
    }

    public void walk()
    {
        animator.SetBool("walking", true);
        AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // Walking does not cut off Hurt, but it does replace Dance, unlike idle.
        if (!animatorStateInfo.IsName(keyActWalk) && !animatorStateInfo.IsName(keyActHurt))
        {
            playAct(keyActWalk, 0);
        }
    }

    public void attack(kWeaponClassify weaponClassify)
    {
        // A weapon class with no case leaves the key empty, and no attack animation plays.
        string animationKey = string.Empty;
        switch (weaponClassify)
        {
            case kWeaponClassify.fist:
                animationKey = "FistAttack"; break;
            case kWeaponClassify.blade:
                animationKey = "BladeAttack"; break;
            case kWeaponClassify.club:
                animationKey = "ClubAttack"; break;
            case kWeaponClassify.pistol:
                animationKey = "PistolAttack"; break;
            case kWeaponClassify.rifle:
                animationKey = "RifleAttack"; break;
            case kWeaponClassify.rocket:
                animationKey = "RocketAttack"; break;
            default:
                break;
        }
        if (!string.IsNullOrEmpty(animationKey))
        {
            playAct(animationKey, animator.GetLayerIndex("UpLayer"));
        }
    }

    public void hurt()
    {
        // Called with no state check, unlike run and die, so each hit asks playAct for Hurt again.
        playAct(keyActHurt, 0);
    }

    public void run()
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(keyActRun))
        {
            playAct(keyActRun, 0);
        }
    }

    public void die()
    {
        animator.SetBool("walking", false);
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(keyActDie))
        {
            playAct(keyActDie, 0);
        }
    }

    public void dance()
    {
        playAct(keyActDance, 0);
    }

    public GameObject initWeaponModel(int weaponId)
    {
        if (null == weaponPoint)
        {
            Debug.Log("PlayerModel=> not found weaponPoint");
            return null;
        }
        // Old children are removed first, so only one weapon model stays on the mount.
        NGUITools.DestroyChildren(weaponPoint);

        GameObject weaponPrefab = CommonUI.loadPrefabFromAssetBundle("Weapon", weaponId.ToString());
        if (null == weaponPrefab)
        {
            Debug.Log("PlayerModel=> not found weapon model prefab");
            return null;
        }
        GameObject weaponM = Object.Instantiate(weaponPrefab);
        CommonUI.addChild(weaponPoint.gameObject, weaponM);
        return weaponM;
    }

    public GameObject initHelmetModel(int armorId)
    {
        if (null == helmetPoint)
        {
            Debug.Log("PlayerModel=> not found helmetPoint");
            return null;
        }
        NGUITools.DestroyChildren(helmetPoint);

        GameObject helmetPrefab = CommonUI.loadPrefabFromAssetBundle("Armor", armorId.ToString());
        if (null == helmetPrefab)
        {
            Debug.Log("PlayerModel=> not found helmet model prefab");
            return null;
        }
        GameObject helmetM = Object.Instantiate(helmetPrefab);
        CommonUI.addChild(helmetPoint.gameObject, helmetM);
        return helmetM;
    }

    public GameObject initBreastPlateModel(int armorId)
    {
        if (null == breastPlatePoint)
        {
            Debug.Log("PlayerModel=> not found breastPlatePoint");
            return null;
        }
        NGUITools.DestroyChildren(breastPlatePoint);

        GameObject armorPrefab = CommonUI.loadPrefabFromAssetBundle("Armor", armorId.ToString());
        if (null == armorPrefab)
        {
            Debug.Log("PlayerModel=> not found breastPlate model prefab");
            return null;
        }
        GameObject armorM = Object.Instantiate(armorPrefab);
        CommonUI.addChild(breastPlatePoint.gameObject, armorM);
        return armorM;
    }

    public GameObject[] initBootModel(int armorId)
    {
        if (null == bootPointLeft)
        {
            Debug.Log("PlayerModel=> not found bootPointLeft");
            return null;
        }
        // The left mount is cleared before the right mount is checked. If the right mount is
        // missing, the method returns null with the left boot already removed.
        NGUITools.DestroyChildren(bootPointLeft);

        if (null == bootPointRight)
        {
            Debug.Log("PlayerModel=> not found bootPointRight");
            return null;
        }
        NGUITools.DestroyChildren(bootPointRight);

        GameObject armorPrefab = CommonUI.loadPrefabFromAssetBundle("Armor", armorId.ToString());
        if (null == armorPrefab)
        {
            Debug.Log("PlayerModel=> not found boot model prefab");
            return null;
        }
        GameObject leftBootM = Object.Instantiate(armorPrefab);
        CommonUI.addChild(bootPointLeft.gameObject, leftBootM);

        // The same prefab is instantiated twice, once per foot. The result holds the left boot at
        // index 0 and the right boot at index 1.
        GameObject rightBootM = Object.Instantiate(armorPrefab);
        CommonUI.addChild(bootPointRight.gameObject, rightBootM);

        GameObject[] ret = new GameObject[2];
        ret[0] = leftBootM;
        ret[1] = rightBootM;
        return ret;
    }
}
