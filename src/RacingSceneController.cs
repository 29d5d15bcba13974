/*
 * Start runs the whole race as one coroutine. It copies RacingData's values into the yacht, then
 * initializes the yacht, camera, map, shark and play UI in that order. After the ready count it
 * drains HP by one a second until HP reaches zero. Dec_HP, Inc_HP and GiveUp change the same HP
 * from outside, so hits, pickups or giving up shorten or lengthen that loop. At the finish the
 * record is sent before the wait and the move to the lounge. OnDestroy restores a time scale that
 * a pause may have left at zero.
 */
using UnityEngine;
using System.Collections;

// The racing scene: sets the player's yacht up from the equipped yacht's data, counts the race in,
// runs it while the fuel (HP) lasts, then sends the distance run as the record and goes back to the lounge.
public class RacingSceneController : MonoBehaviour {
	private const float readyTime = 8.0f;		// UI2_RacingPlayViewController.ShowRoutine: 4s ready + 3s count + 1s go.
	/// <summary>
	/// With a maxHP of 60 and no hits or pickups, the race lasts 60 seconds.
	/// </summary>
	private const float fuelPerSecond = 1.0f;
	private const float finishWaitTime = 3.0f;
	private const float lineInterval = 3.0f;

	private static RacingSceneController instance;
	public static RacingSceneController Instance { get { return instance; } }

	public RacingYachtController c_PlayerYacht;
	public RacingCameraController c_Camera;
	public RacingMapController c_Map;
	public RacingSharkContoller c_Shark;
	public UI2_RacingPlayViewController c_UI_Play;
	public RacingData c_Data;

	public RacingState r_State = RacingState.READY;

	private float playerHP;
	private float playerMaxHp;
	private float gamePlayTime;
	private float startPosZ;
	private bool isPause;

	public float LineInterval { get { return lineInterval; } }
	public string ObstacleName { get { return "RacingObstacle"; } }
	public string RecoveryName { get { return "RacingRecovery"; } }
	public string SharkName { get { return "RacingShark"; } }
	public float Player_HP { get { return playerHP; } }
	public float Player_MaxHp { get { return playerMaxHp; } }
	public float GamePlayTime { get { return gamePlayTime; } }
	public float MaxSpeed { get { return c_PlayerYacht.MaxSpeed; } }
	public float AddMaxSpeed { get { return c_Data.addSpeed; } }
	public int PlayerSpeed { get { return Mathf.RoundToInt(c_PlayerYacht.MoveSpeed + c_PlayerYacht.AddSpeed); } }
	/// <summary>
	/// This is the z distance since startPosZ, truncated and never below 0: moving from z 10 to
	/// 135.7 gives 125.
	/// </summary>
	public int RunDistance { get { return Mathf.Max(0, (int)(c_PlayerYacht.transform.position.z - startPosZ)); } }

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this)
			instance = null;
		Time.timeScale = 1f;
	}

	IEnumerator Start() {
		c_Data.SetGameData();
		playerMaxHp = c_Data.maxHP;
		playerHP = playerMaxHp;
		c_PlayerYacht.FirstObj = c_Data.firstObj;
		c_PlayerYacht.SecondObj = c_Data.secondObj;
		c_PlayerYacht.MaxSpeed = c_Data.maxSpeed;
		c_PlayerYacht.MaxSpeedTime = c_Data.maxSpeedTime;
		c_PlayerYacht.JudgeAddSpeed = c_Data.addSpeed;
		c_PlayerYacht.JudgeAddSpeedUpTime = c_Data.addSpeedTime;
		c_PlayerYacht.RecovertValue = c_Data.recoveryValue;

		c_PlayerYacht.Init();
		// Read after c_PlayerYacht.Init(), so the distance counts from the position the yacht has
		// after Init.
		startPosZ = c_PlayerYacht.transform.position.z;
		c_Camera.Init();
		c_Map.Init();
		c_Shark.Init();
		c_UI_Play.Init();
		c_UI_Play.Set(this);

		c_UI_Play.Show();
		yield return new WaitForSeconds(readyTime);

		r_State = RacingState.RACING;
		// Time.deltaTime is 0 while Time.timeScale is 0, so a pause stops both the play clock and
		// the fuel drain.
		while (playerHP > 0f) {
			yield return null;
			gamePlayTime += Time.deltaTime;
			playerHP = Mathf.Max(0f, playerHP - fuelPerSecond * Time.deltaTime);
		}

		r_State = RacingState.FINISH;
		c_UI_Play.Hide();
		yield return StartCoroutine(SendRecord(RunDistance));
		yield return new WaitForSeconds(finishWaitTime);
		c_UI_Play.Release();
		GameMgr.Instance.MoveToLoungeScene();
	}

	private IEnumerator SendRecord(long record) {
		int stageIndex = Myutility.GetSubCodeIndexByCode(c_Data.stageCode);
		using (RequestAsync reqAsync = GameMgr.Instance.Rank.RequestYachtUpdateRecord(stageIndex, record)) {
			yield return NetworkManager.WaitRequest(reqAsync);
			// On failure only the network error popup shows; the record popup is skipped, but
			// Start still waits and moves to the lounge.
			if (reqAsync.GetResult() != RequestAsync.RES_OK) {
				UI_PopupMgr.CreateBasicNetError(null);
				yield break;
			}
		}
		UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText(1316), Define.ConvertRecordToTextByRecordType(DefineEnum.eRecordType.POINT, record));
	}

	public void Dec_HP(float value) {
		// Hits count only while racing. Inc_HP has no such check, and its value is capped at
		// playerMaxHp instead.
		if (r_State != RacingState.RACING)
			return;
		playerHP = Mathf.Max(0f, playerHP - value);
		c_UI_Play.ChangHp(false);
	}

	public void Inc_HP(float value) {
		playerHP = Mathf.Min(playerMaxHp, playerHP + value);
		c_UI_Play.ChangHp(true);
	}

	// Stops the race's clock; the popup lets the player go on or give the race up.
	public void PauseGame() {
		if (isPause || r_State != RacingState.RACING)
			return;
		isPause = true;
		Time.timeScale = 0f;
		UI_PopupMgr.CreateReversePopup(SYSMgr_Localize.GetText(1316), SYSMgr_Localize.GetText(1052), string.Empty,
			SYSMgr_Localize.GetText(1470), SYSMgr_Localize.GetText(1051), GiveUp, ResumeGame, 0);
	}

	private void ResumeGame() {
		isPause = false;
		Time.timeScale = 1f;
	}

	private void GiveUp() {
		ResumeGame();
		// Zeroing HP ends Start's loop on its next frame, so giving up finishes the race and sends
		// the record as if the fuel had run out.
		playerHP = 0f;
	}
}
