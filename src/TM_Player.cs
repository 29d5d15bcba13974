/*
 * Builds a player out of an avatar child and a yacht child, and switches the avatar between a seat
 * on the boat and a fishing position. Init must run first: it finds both children, routes yacht
 * collisions to the scene controller's reef handler, and takes playerTrans from the yacht.
 * Generate builds the avatar, then the yacht, then finds the seat and cast points, and only then
 * sets isGenerate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TM_Player : MonoBehaviour {

	[HideInInspector] public CharacterCostumScript avata;
	[HideInInspector] public YachtControlScript yacht;

	public Transform		playerTrans;
	
	private Transform		seatPoint;
	private Transform		castPoint;
	
	private bool			isBackward;
	private TreasureModeSceneController	sceneController;

	public bool				isGenerate;

	/// <summary>
	/// Setup, Generate and the mode switches all use the fields this method fills, so it must run
	/// before any of them.
	/// </summary>
	public void Init(TreasureModeSceneController sceneController)
	{
		this.sceneController = sceneController;
		
		avata = Myutility.FindChildrenByPath<CharacterCostumScript>(gameObject, "Avata");
		yacht = Myutility.FindChildrenByPath<YachtControlScript>(gameObject, "Player_MoveYaot");

        yacht.OnCollision = OnYachtCollision;
	    yacht.TimeSpeed = TMConst.MOVE_SPEED_RATE;
		playerTrans = yacht.transform;
	}
	
	public void Setup()
	{
		yacht.m_camera = sceneController.cameraObject.GetComponent<ThirdPersonCamera_Mode>();
	}
	
	public void Generate(byte chracterType, int[] costumeCode, int yachtCode, bool isBackward)
	{
		this.isBackward = isBackward;
		
		StartCoroutine(GenerateRoutine(chracterType, costumeCode, yachtCode));
	}
	
	private IEnumerator GenerateRoutine(byte chracterType, int[] costumeCode, int yachtCode)
	{
		// Callers can poll this flag, because it stays false until both build coroutines finish
		// and the seat and cast points are found.
		isGenerate = false;

		yield return StartCoroutine(SetAvata(chracterType, costumeCode));
		yield return StartCoroutine(SetYacht(yachtCode));

		SetSeatPoint(chracterType);
		
		isGenerate = true;
	}

	public IEnumerator SetAvata(byte chracterType, int[] costumeCode)
	{
        yield return StartCoroutine(avata.NewCharacterGenerate(chracterType, costumeCode, string.Empty));
	}

	public IEnumerator SetYacht(int yachtCode)
	{
		yield return StartCoroutine(yacht.Generator(yachtCode));
	}

	private void SetSeatPoint(byte chracterType)
	{
		Transform bundle = GameObject.FindGameObjectWithTag("SeatPoint").transform;

		// Looks up the seat child named after the character type's number, so type 2 looks for a
		// child named "2".
		seatPoint = Myutility.FindChildrenByPath<Transform>(bundle.gameObject, chracterType.ToString());
		// Reparents the seat under the bundle's BoatObj sibling so that it moves with the boat.
		seatPoint.parent = Myutility.FindChildrenByPath<Transform>(bundle.parent.gameObject, "BoatObj");
		castPoint = GameObject.FindGameObjectWithTag("FishingPos").transform;
	}
	
	public void ChangeBoatMode()
	{
		// Needs generation to be finished, because seatPoint is null until then.
		Myutility.SetTransformByParent(avata.Character.transform, seatPoint, false);
        avata.Driving(isBackward);
		yacht.Reset();
	}

    public void ChangeSalvageMode()
    {
		Myutility.SetTransformByParent(avata.Character.transform, castPoint, false);
        yacht.StopDriving();
    }
    
    public void ChangeBattleMode()
    {
    }
	
	public void Stop()
	{
		// Disabling the component stops Unity from calling the yacht's per-frame updates.
		yacht.enabled = false;
	}
	
	// 충돌 시 데미지 1000대로의 데미지 감소량
	public int GetDiscountHP()
	{
		// The thresholds include their upper bound, so a VeloCity of 10 returns 20, 10.5 returns
		// 50, and anything above 80 returns 400.
		if(yacht.VeloCity <= 5)
		{
			return 0;
		}
		else if(yacht.VeloCity <= 10)
		{
			return 20;
		}
		else if(yacht.VeloCity <= 20)
		{
			return 50;
		}
		else if(yacht.VeloCity <= 40)
		{
			return 100;
		}
		else if(yacht.VeloCity <= 80)
		{
			return 200;
		}
		else
		{
			return 400;
		}
	}

    void OnYachtCollision()
    {
        sceneController.CollideReef();
    }
}
