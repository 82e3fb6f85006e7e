/*
 * Turns editor mouse input and device touches into camera orbiting, object dragging and shots,
 * each chosen by PlayData.NowGameMode. Update sends each press through TapDown and TapDownTarget,
 * each drag through TapDragTarget and TapDrag, and each release through TapUpTarget and then
 * TapUp. The grabbed object is kept in _target for the mouse and in _targetDic per fingerId for
 * touches. Dragging the floor rotates cameraAxis and leaves an angle in _rotateAngle that
 * TrailRotation keeps applying. In Ball mode objects are grabbed and thrown; in the other modes a
 * release, or a held drag, fires bowling balls or lightning while shots last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using cakeslice;

public class BallShootController : MonoBehaviour {

    public Transform cameraAxis; // カメラ軸オブジェクト
    public GameObject baseBallPrefab;
    public GameObject bowlingBallPrefab;
    public GameObject lightningPrefab;
    public GameObject temoBallPrefab;

    public bool isTitle;

    public RewardController rewardController;

    float rayDistance = 20f;
    /// <summary>
    /// Grabbed object for the editor mouse path only; touches use _targetDic instead.
    /// </summary>
    GameObject _target;
    /// <summary>
    /// Keyed by fingerId so each finger keeps its own grabbed object; entries are removed only when
    /// that finger's touch ends or is cancelled.
    /// </summary>
    Dictionary<int, GameObject> _targetDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Screen position of the previous drag sample at the grabbed object's depth;
    /// CalcMousePointInWorld measures each move from it, and TapUpTarget uses it as the start of
    /// the throw vector.
    /// </summary>
    Vector3 preMousePointInScreen;
    /// <summary>
    /// Screen-space depth of the grabbed object, set on grab and refreshed by
    /// CalcMousePointInWorld, so drags stay at that distance from the camera.
    /// </summary>
    float _distance;

    /// <summary>
    /// Set after a floor drag rotates the camera, so the next drag sample only resamples the start
    /// point instead of rotating again.
    /// </summary>
    bool _rotatePhase;
    /// <summary>
    /// Degrees of camera spin per step; set by floor drags, cleared by TapDown and the floor grab,
    /// and decayed by TrailRotation.
    /// </summary>
    float _rotateAngle;
    /// <summary>
    /// World gap between the pointer's world point and the object's position at grab time, added
    /// back on every drag so the object doesn't jump to the pointer.
    /// </summary>
    Vector3 offset = Vector3.zero;
    /// <summary>
    /// Looked up by tag the first time a floor touch needs it.
    /// </summary>
    GameObject floor;
    /// <summary>
    /// Last floor hit point per fingerId; written on floor grab and drag, removed on floor release.
    /// </summary>
    Dictionary<int, Vector3> prePointWorldDic = new Dictionary<int, Vector3>();

    /// <summary>
    /// Shared timer: floor drags use it for the outline delay and TapDrag for rapid fire; the floor
    /// grab and TapUp both reset it.
    /// </summary>
    float delta;
    /// <summary>
    /// Once set, each further 0.25 seconds of dragging makes TapDrag fire a shot.
    /// </summary>
    bool rapidFire;

    /// <summary>
    /// Time of the last bear reward, in the units TimeUtil.GetNowTime returns; compared with
    /// rewardSpan.
    /// </summary>
    long showRewardTime;

    float throwForce = 400.0f;                 // 投げる力(定数)
    float maxThresholdRotate = 60.0f;                // 最大閾値
    float minThresholdRotate = 0.1f;                // 最小閾値
    /// <summary>
    /// Seconds of floor dragging before the floor's Outline is switched on.
    /// </summary>
    float outlineSpan = 0.2f;
    float vertThreshold = 2.4f;         // tan(67.38)に相当（下方向から約22.6度で回転）
    float horzThreshold = 2.4f;         // tan(67.38)に相当（左右方向から約22.6度で回転）
    /// <summary>
    /// Minimum gap between bear rewards, in TimeUtil.GetNowTime units.
    /// </summary>
    float rewardSpan = 120.0f;

    /// <summary>
    /// One shared hit buffer for IsPointerOverUIObject, emptied after each call so results never
    /// carry over.
    /// </summary>
    private static List<UnityEngine.EventSystems.RaycastResult> raycastResults = new List<UnityEngine.EventSystems.RaycastResult>();

    // 現在のゲームモードによって、投げるボールを変更
    GameObject ReturnBallPrefab() {
        switch (PlayData.NowGameMode) {
            case GameMode.Ball:
                return baseBallPrefab;

            case GameMode.Bowling:
                if (isTitle) {
                    return bowlingBallPrefab;
                }
                if (PlayData.Infinity) {
                    return bowlingBallPrefab;
                }
                if (PlayData.BowlingCount > 0) {
                    PlayData.BowlingCount--;
                    return bowlingBallPrefab;
                }
                return null;

            case GameMode.Lightning:
                if (PlayData.Infinity) {
                    return lightningPrefab;
                }
                if (PlayData.LightningCount > 0) {
                    PlayData.LightningCount--;
                    return lightningPrefab;
                }
                return null;
        }
        return null;
    }

    // 現在のゲームモードによって、再生するSE変更
    SoundManager.SEClip ReturnSEClip() {
        switch (PlayData.NowGameMode) {
            case GameMode.Ball:
                return SoundManager.SEClip.BALL;

            case GameMode.Bowling:
                return SoundManager.SEClip.BOWLING;

            case GameMode.Lightning:
                return SoundManager.SEClip.LIGHTNING;
        }
        return SoundManager.SEClip.NG;
    }

    /// <summary>
    /// Force multiplier for TapUp's launch; a bowling ball gets 1500 × 2.5 = 3750 along the ray.
    /// </summary>
    float ReturnSpeedPow() {
        switch (PlayData.NowGameMode) {
            case GameMode.Ball:
                return 1.0f;
            case GameMode.Bowling:
                return 2.5f;
            default:
                return 1.0f;
        }
    }

    /// <summary>
    /// True when any UI raycaster reports a hit at the screen point, false when the scene has no
    /// EventSystem; TapDownTarget, TapDrag, TapUp and the floor branch of TapDragTarget use it to
    /// ignore touches on UI.
    /// </summary>
    public static bool IsPointerOverUIObject(Vector2 screenPosition) {
        if (UnityEngine.EventSystems.EventSystem.current == null) {
            return false;
        }
        UnityEngine.EventSystems.PointerEventData eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, raycastResults);

        bool isHit = raycastResults.Count > 0;
        raycastResults.Clear();
        return isHit;
    }

    // Start is called before the first frame update
    void Start() {
        // The title screen throws bowling balls; WaitAndLoadScene switches back to Ball before
        // leaving.
        if (isTitle) {
            PlayData.NowGameMode = GameMode.Bowling;
        }
    }

    /// <summary>
    /// Returns the object of the first collider hit within rayDistance (20 units), or null.
    /// </summary>
    GameObject GetHitTarget(Vector3 touchPosition, Ray ray, out RaycastHit hit) {
        GameObject target = null;
        if (Physics.Raycast(ray, out hit, rayDistance)) {
            target = hit.collider.gameObject;
        }
        return target;
    }

    // Update is called once per frame
    void Update() {
        // Editor builds treat mouse button 0 as a single pointer with fingerId 0; device builds
        // loop over every touch.
        if (Application.isEditor) {
            if (Input.GetMouseButtonDown(0)) {
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // TapDown runs before the hit test so any camera coast stops on every press, even
                // one that misses all colliders.
                TapDown(Input.mousePosition, ray);

                RaycastHit hit;
                _target = GetHitTarget(Input.mousePosition, ray, out hit);
                if (_target != null) {
                    TapDownTarget(Input.mousePosition, _target, hit, 0);
                }
            }
            else if (Input.GetMouseButton(0)) {
                // A press that began over nothing can still pick up an object the pointer later
                // passes over.
                if (_target == null) {
                    var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    _target = GetHitTarget(Input.mousePosition, ray, out hit);
                    if (_target != null) {
                        TapDownTarget(Input.mousePosition, _target, hit, 0);
                    }
                } else {
                    TapDragTarget(Input.mousePosition, _target, 0);
                }
                // Runs every held frame after the target step, driving rapid fire in non-Ball
                // modes.
                TapDrag(Input.mousePosition, _target);
            }
            else if (Input.GetMouseButtonUp(0)) {
                if (_target != null) {
                    // TapUpTarget runs before TapUp: in Lightning mode it checks LightningCount
                    // before ReturnBallPrefab spends a shot.
                    TapUpTarget(Input.mousePosition, _target, 0);
                    _target = null;
                }
                TapUp(Input.mousePosition);
            }
            else {
                // With no button held, the last floor spin keeps coasting.
                TrailRotation();
            }
        }
        else {
            Touch[] myTouches = Input.touches;
            for (int i = 0; i < myTouches.Length; i++) {
                Touch t = myTouches[i];

                if (t.phase == TouchPhase.Began) {
                    var ray = Camera.main.ScreenPointToRay(t.position);
                    TapDown(t.position, ray);

                    RaycastHit hit;
                    GameObject target = GetHitTarget(t.position, ray, out hit);
                    if (target != null) {
                        // Stored per finger so several fingers can hold different objects at once.
                        _targetDic[t.fingerId] = target;
                        TapDownTarget(t.position, target, hit, t.fingerId);
                    }
                } else if (t.phase == TouchPhase.Moved) {
                    if (_targetDic.ContainsKey(t.fingerId)) {
                        TapDragTarget(t.position, _targetDic[t.fingerId], t.fingerId);
                    } else {
                        // As with the mouse, a finger that slides onto an object picks it up
                        // mid-drag.
                        var ray = Camera.main.ScreenPointToRay(t.position);
                        RaycastHit hit;
                        GameObject target = GetHitTarget(t.position, ray, out hit);
                        if (target != null) {
                            _targetDic[t.fingerId] = target;
                            TapDownTarget(t.position, target, hit, t.fingerId);
                        }
                    }
                    if (_targetDic.ContainsKey(t.fingerId)) {
                        TapDrag(t.position, _targetDic[t.fingerId]);
                    } else {
                        TapDrag(t.position, null);
                    }
                } else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
                    if (_targetDic.ContainsKey(t.fingerId)) {
                        // Same order as the mouse path: target release before TapUp.
                        TapUpTarget(t.position, _targetDic[t.fingerId], t.fingerId);
                        _targetDic.Remove(t.fingerId);
                    }
                    TapUp(t.position);
                } else {
                    // Stationary touches also drive the camera coast, once per such touch per frame.
                    TrailRotation();
                }
            }
        }
    }

    /// <summary>
    /// Clamps _rotateAngle to ±60 degrees, rotates cameraAxis by it and multiplies it by 0.9, doing
    /// nothing once it is 0.1 or below. From 10 degrees it takes 44 calls to fall under 0.1 (10 ×
    /// 0.9^44 ≈ 0.097).
    /// </summary>
    void TrailRotation() {
        if (cameraAxis == null) {
            return;
        }

        if (_rotateAngle > maxThresholdRotate) {
            _rotateAngle = maxThresholdRotate;
        }
        if (_rotateAngle < -maxThresholdRotate) {
            _rotateAngle = -maxThresholdRotate;
        }

        if (Mathf.Abs(_rotateAngle) > minThresholdRotate) {
            cameraAxis.Rotate(new Vector3(0f, -_rotateAngle, 0f));
            _rotateAngle = _rotateAngle * 0.9f;
        }
    }

    /// <summary>
    /// Any new press stops the coasting spin.
    /// </summary>
    void TapDown(Vector2 touchPosition, Ray ray) {
        _rotateAngle = 0f;
    }

    /// <summary>
    /// Objects that can be grabbed in Ball mode; Reward is grabbable but, per IsBulletsTarget, not
    /// struck by lightning.
    /// </summary>
    bool IsHandTarget(GameObject target) {
        return target.tag == "Explodable" || target.tag == "Explodable2" || target.tag == "Respawn" || target.tag == "Reward";
    }
    bool IsBulletsTarget(GameObject target) {
        return target.tag == "Explodable" || target.tag == "Explodable2" || target.tag == "Respawn";
    }

    void TapDownTarget(Vector2 touchPosition, GameObject target, RaycastHit hit, int fingerID) {
        if (IsPointerOverUIObject(touchPosition)) {
            return;
        }

        // A floor press stores this finger's starting floor point and resets the spin and the
        // outline timer.
        if (target.tag == "Floor") {
            if(floor == null) {
                floor = GameObject.FindWithTag("Floor");
            }
            _rotatePhase = false;
            _rotateAngle = 0f;
            prePointWorldDic[fingerID] = hit.point;
            delta = 0f;
        } else {
            if (PlayData.NowGameMode == GameMode.Ball) {
                if (!IsHandTarget(target)) {
                    return;
                }
                if (target.transform == null) {
                    return;
                }

                Outline selectTarget = target.GetComponent<Outline>();
                if (selectTarget != null) {
                    selectTarget.enabled = true;
                }

                Rigidbody rb = target.GetComponent<Rigidbody>();
                if (rb != null) {
                    // Kinematic while held so physics doesn't act against the drag; TapUpTarget
                    // turns physics back on.
                    rb.isKinematic = true;
                }
                if (target.tag == "Reward") {
                    // Keeps only the y and w parts of the rotation, dropping x and z, so a Reward
                    // item is held upright.
                    target.transform.rotation = new Quaternion(0.0f, target.transform.rotation.y, 0.0f, target.transform.rotation.w);
                }
                MeshFader meshFader = target.GetComponent<MeshFader>();
                if (meshFader != null) {
                    meshFader.FadeOut = false;
                }

                // Depth comes from the object's current screen position so the drag plane passes
                // through it.
                Vector3 mousePointInScreen = Camera.main.WorldToScreenPoint(target.transform.position);
                _distance = mousePointInScreen.z;
                preMousePointInScreen = new Vector3(touchPosition.x, touchPosition.y, mousePointInScreen.z);
                offset = target.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(touchPosition.x, touchPosition.y, _distance));
            }
        }
    }

    void TapDragTarget(Vector2 touchPosition, GameObject target, int fingerID) {
        if (target.tag == "Floor") {
            if (IsPointerOverUIObject(touchPosition)) {
                return;
            }

            if (floor == null) {
                floor = GameObject.FindWithTag("Floor");
            }

            // The floor Outline turns on only after more than 0.2 seconds of dragging, and delta
            // restarts each time.
            delta += Time.deltaTime;
            if (delta > outlineSpan) {
                delta = 0f;
                floor.GetComponent<Outline>().enabled = true;
            }

            var ray = Camera.main.ScreenPointToRay(touchPosition);

            // Rotation alternates with resampling: after a frame that rotates the camera, the next
            // only records a new floor point, so the next angle is measured from a point taken
            // after the camera moved.
            if (_rotatePhase) {
                prePointWorldDic[fingerID] = GetFloorHitPoint(ray);
                _rotatePhase = false;
            } else {
                // ドラッグ位置をワールド座標に変換、前回位置との方向ベクトル計算
                Vector3 newPointWorld = GetFloorHitPoint(ray);
                Vector3 prePointWorld = Vector3.right;
                if (prePointWorldDic.ContainsKey(fingerID)) {
                    prePointWorld = prePointWorldDic[fingerID];
                }

                // Angles are measured around the world origin in the x-z plane. Example: from (1,
                // 0, 0), atan2 gives 90 degrees; to (0, 0, 1), 0 degrees; so rotateAngle is −90
                // and cameraAxis turns +90 about y.
                float angle1 = Mathf.Atan2(prePointWorld.x, prePointWorld.z);
                float angle2 = Mathf.Atan2(newPointWorld.x, newPointWorld.z);
                float rotateAngle = (angle2 - angle1) * Mathf.Rad2Deg;

                if (Mathf.Abs(rotateAngle) > minThresholdRotate) {
                    cameraAxis.Rotate(new Vector3(0f, -rotateAngle, 0f));
                    // Kept so TrailRotation can coast with the last spin after release, clamped to
                    // 60 degrees there.
                    _rotateAngle = rotateAngle;
                    _rotatePhase = true;
                }
            }
        } else {
            if(PlayData.NowGameMode == GameMode.Ball) {
                if (!IsHandTarget(target)) {
                    return;
                }
                if (target.transform == null) {
                    return;
                }

                // Uses the stored depth so the object moves in the plane at that distance from the
                // camera.
                Vector3 mousePointInScreen = new Vector3(touchPosition.x, touchPosition.y, _distance);
                target.transform.position = CalcMousePointInWorld(mousePointInScreen, target);
                preMousePointInScreen = mousePointInScreen;
            }
        }
    }

    /// <summary>
    /// Rapid fire for Bowling and Lightning: once delta first passes 0.25 seconds rapidFire is set,
    /// and from then on each further 0.25 seconds of dragging calls TapUp to fire. Drags on the
    /// floor, over UI or in Ball mode do nothing here.
    /// </summary>
    void TapDrag(Vector2 touchPosition, GameObject target) {
        if (IsPointerOverUIObject(touchPosition)) {
            return;
        }
        if (target != null) {
            if (target.tag == "Floor") {
                return;
            }
        }


        if (PlayData.NowGameMode == GameMode.Ball) {
            return;
        }

        delta += Time.deltaTime;

        if (rapidFire == false) {
            if (delta > 0.25f) {
                delta = 0f;
                rapidFire = true;
            }
        } else {
            if (delta > 0.25f) {
                delta = 0f;
                TapUp(touchPosition);

                // Lightningはドラッグを継続してたら放電中に次の標的を選びだす処理ともの凄く相性が良い
                //　なので ドラッグ継続したら TapUp（発射して当たり判定を実行） → 次の標的をもう一度スキャンする
                if(target != null) {
                    // After each lightning shot, whatever is now under the touch is struck through
                    // TapUpTarget with fingerId 0.
                    if (PlayData.NowGameMode == GameMode.Lightning) {
                        var ray = Camera.main.ScreenPointToRay(touchPosition);
                        RaycastHit hit;
                        GameObject new_target = GetHitTarget(touchPosition, ray, out hit);
                        if (new_target != null) {
                            TapUpTarget(touchPosition, new_target, 0);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Returns the point of a Floor-tagged hit among all colliders on the ray within 20 units, so
    /// objects in front of the floor don't block it; Vector3.zero when the floor isn't hit.
    /// </summary>
    Vector3 GetFloorHitPoint(Ray ray) {
        RaycastHit[] hits = Physics.RaycastAll(ray, rayDistance);
        foreach (RaycastHit hit in hits) {
            GameObject target = hit.collider.gameObject;
            if (target.tag != "Floor") {
                continue;
            }

            return hit.point;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Ends a floor drag, throws a held object in Ball mode, or strikes the target in Lightning
    /// mode.
    /// </summary>
    void TapUpTarget(Vector2 touchPosition, GameObject target, int fingerID) {
        if (target.transform == null) {
            return;
        }
        if (target.tag == "Floor") {
            if (floor == null) {
                floor = GameObject.FindWithTag("Floor");
            }

            // Turns the outline off and drops this finger's stored floor point.
            floor.GetComponent<Outline>().enabled = false;
            prePointWorldDic.Remove(fingerID);
        } else {
            if (PlayData.NowGameMode == GameMode.Ball) {
                if (!IsHandTarget(target)) {
                    return;
                }

                Outline selectTarget = target.GetComponent<Outline>();
                if (selectTarget != null) {
                    selectTarget.enabled = false;
                }

                Rigidbody rb = target.GetComponent<Rigidbody>();
                if (rb != null) {
                    rb.isKinematic = false;
                }
                MeshFader meshFader = target.GetComponent<MeshFader>();
                if (meshFader != null) {
                    meshFader.FadeOut = true;
                }

                Vector3 newMousePointInScreen = new Vector3(touchPosition.x, touchPosition.y, _distance);

                // The throw vector is the world move between the last drag sample and the release
                // point, both mapped at the held depth.
                Vector3 preP = CalcMousePointInWorld(preMousePointInScreen, target);
                Vector3 newP = CalcMousePointInWorld(newMousePointInScreen, target);
                if (rb != null) {
                    // Old motion is cleared so only the throw force acts.
                    rb.velocity = Vector3.zero;
                    rb.angularVelocity = Vector3.zero;
                    Vector3 dir = newP - preP;
                    // Example: a 0.5-unit flick plays Poi1 and adds a force of 0.5 × 400 = 200
                    // along it; above 0.6 Poi2 plays instead; at 0.3 or less no sound plays.
                    if (dir.magnitude > 0.6f) {
                        SoundManager.Play(SoundManager.SEClip.Poi2);
                    }
                    else if (dir.magnitude > 0.3f) {
                        SoundManager.Play(SoundManager.SEClip.Poi1);
                    }
                    rb.AddForce(dir * throwForce);
                }
            } else if (PlayData.NowGameMode == GameMode.Lightning) {
                // Checked before TapUp's ReturnBallPrefab spends a shot, so the last lightning
                // shot still strikes.
                if (PlayData.LightningCount > 0 || PlayData.Infinity) {
                    if (IsBulletsTarget(target)) {
                        ExplodeCore.Execute(target.transform);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Fires a Bowling or Lightning shot at release; Ball mode returns early. A coasting spin above
    /// 0.1 degrees turns the release into another TrailRotation step instead of a shot.
    /// </summary>
    void TapUp(Vector2 touchPosition) {
        if (IsPointerOverUIObject(touchPosition)) {
            return;
        }

        if (PlayData.NowGameMode == GameMode.Ball) {
            return;
        }

        if (Mathf.Abs(_rotateAngle) > minThresholdRotate) {
            TrailRotation();
            return;
        }

        delta = 0f;

        bool isTemo = false;

        // プレハブ取得
        GameObject prefab = ReturnBallPrefab();
        
        // Out of shots: offer the bear reward at most once per rewardSpan, then a 2 in 5 chance
        // (Random.Range gives 0 to 4, and 0 or 1 wins) of a free temo ball; otherwise play NG and
        // stop.
        if (prefab == null) {
            long nowTime = TimeUtil.GetNowTime();

            if (nowTime - showRewardTime > rewardSpan) {
                showRewardTime = nowTime;

                if (rewardController != null) {
                    rewardController.BearGenerate();
                }
            }

            int rand = Random.Range(0, 5);
            if(rand < 2) {
                isTemo = true;
                prefab = temoBallPrefab;
            }
            else {
                SoundManager.Play(SoundManager.SEClip.NG);
                return;
            }
        }

        // Aims where the releasing touch is.
        var ray = Camera.main.ScreenPointToRay(touchPosition);

        if (isTemo || PlayData.NowGameMode == GameMode.Ball || PlayData.NowGameMode == GameMode.Bowling) {

            var mouseVec =  ray.direction;
            // Spawned one unit in front of the camera along the ray.
            var ball = TrashMan.spawn(prefab, Camera.main.transform.position + mouseVec.normalized, Quaternion.identity);
            Rigidbody rb = ball.GetComponent<Rigidbody>();
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;

            if (isTemo) {
                // The temo ball gets a fixed push of 600 and its own sound, and skips the regular
                // sound, camera effects and title handling.
                ball.GetComponent<Rigidbody>().AddForce(mouseVec.normalized * 600f);
                SoundManager.Play(SoundManager.SEClip.TEMOBALL);
                return;
            }
            ball.GetComponent<Rigidbody>().AddForce(mouseVec.normalized * 1500f * ReturnSpeedPow());
        }
        else if(PlayData.NowGameMode == GameMode.Lightning) {
            // Lightning演出
            var mouseVec = ray.direction;
            // The bolt's endpoints are moved to 1 and 10 units along the ray from the camera, and
            // the object is despawned after 0.5 seconds.
            var tmpLight = TrashMan.spawn(prefab, new Vector3(), new Quaternion());
            Transform startP = tmpLight.transform.Find("LightningStart");
            startP.position = Camera.main.transform.position + mouseVec.normalized;
            Transform endP = tmpLight.transform.Find("LightningEnd");
            endP.position = Camera.main.transform.position + mouseVec.normalized*10.0f;
            TrashMan.despawnAfterDelay(tmpLight, 0.5f);
        }

        // SE再生
        SoundManager.Play(ReturnSEClip());

        // カメラエフェクト
        float rateX = touchPosition.x / Screen.width;
        float rateY = touchPosition.y / Screen.height;
        if (PlayData.NowGameMode == GameMode.Ball) {
            CameraPlay.MangaFlash(rateX, rateY, 1.0f, 5, new Color(1.0f, 1.0f, 1.0f, 1.0f));
        }
        else if (PlayData.NowGameMode == GameMode.Bowling) {
            CameraPlay.Shockwave(rateX, rateY, 1.0f, 2.0f);
        }
        else if (PlayData.NowGameMode == GameMode.Lightning) {
            CameraPlay.FadeInOut(Color.white, 0.5f);
            CameraPlay.EarthQuakeShake(0.5f);
        }

        // タイトル時、ゲーム画面に戻る演出
        if (isTitle) {
            // The unlock number defaults to 1; at 1 or below two destination scenes load,
            // otherwise only the stage select.
            int unlockNo = PlayerPrefs.GetInt("UnlockSceneNo", 1);
            PlayData.NowSceneNo = 1;
            string sceneName1 = "_StageSelect";
            string sceneName2 = null;
            if (unlockNo <= 1) {
                sceneName1 = "DestScene0";
                sceneName2 = "DestScene1";
            }
            StartCoroutine(WaitAndLoadScene(sceneName1, sceneName2));
        }

    }

    /// <summary>
    /// Waits 1.5 seconds after the title shot, then restores Ball mode before loading.
    /// </summary>
    IEnumerator WaitAndLoadScene(string sceneName1, string sceneName2) {
        yield return new WaitForSeconds(1.5f);
        PlayData.NowGameMode = GameMode.Ball;
        FadeManager.Instance.LoadScene(sceneName1, sceneName2, 0.2f);
    }

    /// <summary>
    /// Maps a screen point to the world plus offset, then lifts it above the floor. Depth stays at
    /// the passed value when the move is mostly sideways, has no vertical part, or is mostly
    /// upward; otherwise it is reread from the object's current screen depth. Example: a move of
    /// (10, 30) has ratio 3 &gt; 2.4 upward, so depth is kept; (10, −30) is downward and not
    /// sideways, so depth is refreshed.
    /// </summary>
    Vector3 CalcMousePointInWorld(Vector3 mousePointInScreen, GameObject target) {
        float horz = mousePointInScreen.x - preMousePointInScreen.x;
        float vert = mousePointInScreen.y - preMousePointInScreen.y;
        bool recalc = false;
        // The zero checks come first so the ratio is never taken with a zero divisor.
        if (horz == 0 || Mathf.Abs(vert / horz) > vertThreshold) {
            if (vert > 0) {
                recalc = true;
            }
        }
        if (vert == 0 || Mathf.Abs(horz / vert) > horzThreshold) {
            recalc = true;
        }
        if (!recalc) {
            Vector3 cameraVec = Camera.main.WorldToScreenPoint(target.transform.position);
            _distance = cameraVec.z;
            mousePointInScreen.z = cameraVec.z;
        }
        Vector3 newPoint = Camera.main.ScreenToWorldPoint(mousePointInScreen) + offset;
        return CorrectInRoomPosition(newPoint, target);
    }

    /// <summary>
    /// Keeps the object at or above y = half its height minus its center-of-mass height; a
    /// 1-unit-tall renderer with center of mass at y 0 stays at y 0.5 or higher. Without a
    /// Renderer, half the local y scale is used.
    /// </summary>
    Vector3 CorrectInRoomPosition(Vector3 position, GameObject target) {
        float size = 0f;
        Renderer renderer = target.GetComponent<Renderer>();
        if (renderer == null) {
            size = target.transform.localScale.y / 2;
        } else {
            size = renderer.bounds.size.y / 2;
        }
        float mass = 0f;
        Rigidbody rb = target.GetComponent<Rigidbody>();
        if (rb != null) {
            mass = rb.centerOfMass.y;
        }
        if (position.y < size - mass) {
            position.y = size - mass;
        }
        return position;
    }
}
