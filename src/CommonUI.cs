/*
 * GameObject extension methods and static helpers for NGUI. They cover parenting, scale-based
 * visibility, greying out buttons, loading prefabs through Resources, creating UI prefabs under
 * the topmost UI camera, and mapping positions between UI and scene cameras. The generic
 * createUI<T> forwards to createUI(string), which loads from Prefab/UI and attaches the prefab
 * with NGUITools.AddChild. Layer, view and icon helpers stand on their own.
 */
using UnityEngine;

public static class CommonUI {
	public static void addChild(this GameObject obj, GameObject child) {
		if (null == obj) {
			Debug.LogError("CommonUI.addChild=> parent is null");
			return;
		}

		if (null == child) {
			Debug.LogError("CommonUI.addChild=> child is null");
			return;
		}

		// Assigning transform.parent keeps the world transform, which alters localScale under a
		// scaled parent. The scale is saved first and restored after the reparenting. Position and
		// rotation are reset to the parent's origin.
		var oldChildScale = child.transform.localScale;
		child.transform.parent = obj.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localEulerAngles = Vector3.zero;
		child.transform.localScale = oldChildScale;
	}
	/// <summary>
	/// Hides by zero scale rather than deactivating, so the object's scripts keep running. Showing
	/// always forces a scale of 1 and discards any other scale it had.
	/// </summary>
	public static void setVisible(this GameObject obj, bool val) {
		if (val == true) {
			obj.transform.localScale = new Vector3(1, 1, 1);
		} else {
			obj.transform.localScale = Vector3.zero;
		}
	}

	/// <summary>
	/// The UIButtonScale and UIPlaySound components are toggled on obj only. With recursively set,
	/// every UISprite and UILabel in obj and its children is tinted white when enabled and gray
	/// when disabled. Without it, only obj's own sprite is tinted.
	/// </summary>
	public static void enableButton(this GameObject obj, bool ena, bool recursively = false) {
		var btnScale = obj.GetComponent<UIButtonScale>();
		if (btnScale != null) {
			btnScale.enabled = ena;
		}
		var btnSound = obj.GetComponent<UIPlaySound>();
		if (btnSound != null) {
			btnSound.enabled = ena;
		}

		if (recursively == true) {
			var sprs = obj.GetComponentsInChildren<UISprite>();
			if (sprs != null) {
				foreach (var item in sprs) {
					if (ena == true) {
						item.color = Color.white;
					}
					else {
						item.color = Color.gray;
					}
				}
			}
			var labels = obj.GetComponentsInChildren<UILabel>();
			if (labels != null) {
				foreach (var item in labels) {
					if (ena == true) {
						item.color = Color.white;
					}
					else {
						item.color = Color.gray;
					}
				}
			}
		}
		else {
			var spr = obj.GetComponent<UISprite>();
			if (spr != null) {
				if (ena == true) {
					spr.color = Color.white;
				}
				else {
					spr.color = Color.gray;
				}
			}
		}
	}

    /// <summary>
    /// Loads through Resources.Load from a path under "bundles". It returns null when nothing is
    /// found at that path.
    /// </summary>
    public static GameObject loadPrefabFromAssetBundle(string subFolder, string prefabName) {
        string path = string.Format("bundles/{0}/Prefabs/{1}", subFolder, prefabName);
        var res = Resources.Load(path) as GameObject;
        if (res != null) {
            resetPrefabShader(res);
        }
        return res;
    }

    public static GameObject loadCharacterModelFromAssetBundle(int modelId, int color) {
        GameObject prefab=null;
        // For example, modelId 101 and color 2 give "bundles/Character/101/101Color2@Prefab".
        string path = string.Format("bundles/Character/{0}/{0}Color{1}@Prefab", modelId, color);

        prefab = Resources.Load(path) as GameObject;
       
        if (prefab != null) {
            resetPrefabShader(prefab);
        }
        return prefab;
    }

    public static void resetPrefabShader(GameObject prefab) {
    }

	/// <summary>
	/// prefabName defaults to the type's name. The method returns default(T) when the prefab is
	/// missing, and otherwise whatever GetComponent&lt;T&gt; finds on the new object.
	/// </summary>
	public static T createUI<T>(string prefabName = null, GameObject parent=null) {
		if (prefabName == null) {
			prefabName = typeof(T).Name;
		}
		var obj = createUI(prefabName, parent);
		if (null == obj) {
			return default(T);
		}

		return obj.GetComponent<T>();
	}

	public static GameObject createUI(string prefabName, GameObject parent=null) {
		var path = string.Format("Prefab/UI/{0}", prefabName);
		var prefab = Resources.Load(path) as GameObject;
		if (null == prefab) {
			return null;
		}

		//如果没有指定父物体,则使用最上层UICamera
		var maxDepth = 0f;
		// maxDepth starts at 0, so only cameras with a depth above 0 can be picked. On equal
		// depths the first camera in UICamera.list wins. When no camera qualifies, the object goes
		// under UICamera.mainCamera.
		if (null == parent) {
            //获得最上层的一个ui
            UICamera topUICamera=null;
			foreach (var uiCam in UICamera.list) {
				if (uiCam.cachedCamera.depth > maxDepth) {
					topUICamera = uiCam;
					maxDepth = uiCam.cachedCamera.depth;
				}
			}

            if (topUICamera!=null) {
                parent = topUICamera.gameObject;
            }
            else  {
			    parent = UICamera.mainCamera.gameObject;
            }
		}

        return NGUITools.AddChild(parent, prefab);
	}

	/// <summary>
	/// 获得指定UI坐标点, 在3D场景中对应的点
	/// </summary>
	/// <param name="uiPos"></param>
	public static Vector3 uiPosTo3dPos(Vector3 uiPos) {
		// Projects the UI point to screen space, then back into the scene 4 units in front of
		// Camera.main.
		var screenPos = UICamera.mainCamera.WorldToScreenPoint(uiPos);
		screenPos.z = 4;

		return Camera.main.ScreenToWorldPoint(screenPos);
	}

    /// <summary>
    /// With recursively set, the layer is applied depth-first to every descendant.
    /// </summary>
    public static void changeLayer(this GameObject obj, int layer, bool recursively)
    {
        obj.layer = layer;
        if (recursively == true)
        {
            foreach (Transform tran in obj.transform)
            {
                changeLayer(tran.gameObject, layer, true);
            }
        }
    }

	/// <summary>
	/// 把ui放到3d物体的上空
	/// </summary>
	/// <param name="ui"></param>
	/// <param name="obj3d"></param>
    public static void uiLayOnObj(GameObject ui, GameObject obj3d)
    {
        // OverlayPosition places the UI over the object's screen position. Zeroing z afterwards
        // keeps the UI on its own plane.
        NGUIMath.OverlayPosition(ui.transform, obj3d.transform.position, Camera.main, UICamera.mainCamera);

        var pos = ui.transform.localPosition;
        pos.z = 0;
        ui.transform.localPosition = pos;
    }

	//ui跟随着物体
    public static void uiFollowObj(GameObject ui, GameObject obj3d) {
        // Places the UI at once, then adds a UIFollowTarget or reuses the existing one so the UI
        // keeps tracking the object.
        uiLayOnObj(ui, obj3d);

		var uiFollow = NGUITools.AddMissingComponent<UIFollowTarget>(ui);
        uiFollow.target = obj3d.transform;
		uiFollow.uiCamera = UICamera.mainCamera;
		uiFollow.gameCamera = Camera.main;
	}

	/// <summary>
	/// 最近的一个UI触摸事件，是否命中任何一个UI。
	/// </summary>
	/// <returns></returns>
	public static bool isLastTouchHitAnything() {
        // fallThrough is NGUI's receiver for touches that hit no UI, so a selection equal to it
        // counts as a miss.
        if (UICamera.selectedObject!=null && UICamera.selectedObject!=UICamera.fallThrough) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获得ui视口大小
    /// </summary>
    /// <returns></returns>
    public static Vector2 getUIRootSize()
    {
        // Converts the screen width into UIRoot units using the root's active height. For a
        // 2048x1536 screen with activeHeight 768, the factor is 0.5 and the result is (1024, 768).
        var uiroot = UIRoot.list[0];
        if (uiroot != null)
        {
            float pixelSizeAdjustment = (float)uiroot.activeHeight / Screen.height;
            int adjustedScreenWidth = Mathf.RoundToInt(Screen.width * pixelSizeAdjustment);
            int adjustedScreenHeight = Mathf.RoundToInt(uiroot.activeHeight);

            return new Vector2(adjustedScreenWidth, adjustedScreenHeight);
        }
        return Vector2.zero;
    }


    /// <summary>
    /// 确认任意一个物体是否存在在屏幕显示内
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static bool isObjectInView(GameObject obj)
    {
        // Viewport x and y lie between 0 and 1 on screen, and a negative z means the point is
        // behind the camera. Only the transform's pivot is tested, not the object's bounds.
        var res = Camera.main.WorldToViewportPoint(obj.transform.position);
        //物体在屏幕外
        if (res.x < 0 || res.x > 1 || res.y < 0 || res.y > 1 || res.z < 0)
        {
            return false;
        }
        return true;
    }

    public static void xlookAt(this GameObject obj, Vector3 worldPos) {
        obj.transform.LookAt(worldPos);
        // LookAt turns local +Z toward the target. The -90 degree local Y turn then points local
        // +X at it instead.
        obj.transform.Rotate(new Vector3(0, -90, 0));
    }

    /// <summary>
    /// Any money type without a case returns an empty icon name.
    /// </summary>
    public static string getMoneyIcon(kMoneyType moneyType) {
        string icon = string.Empty;
        switch (moneyType) {
            case kMoneyType.coin:
                icon = "UI_IconGold";
                break;

            case kMoneyType.crystal:
                icon = "UI_IconGemstone";
                break;

            case kMoneyType.diamond:
                icon = "UI_IconDiamonds";
                break;

            default:
                break;
        }
        return icon;
    }
}
