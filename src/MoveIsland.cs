/*
 * Moves and turns this object through a list of target transforms with iTween, starting both
 * tweens together for each target. Only the move tween reports completion, and its handler
 * advances the index with wraparound. For a target whose loop type is anything other than none,
 * iTween keeps looping that target and the sequence stops advancing.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 動く島
/// </summary>
public class MoveIsland : MonoBehaviour
{
    // アニメーション情報

    [Serializable]
    public class MoveInfo
    {
        public Transform position;
        public float time;
        public float delay;
        public iTween.LoopType loopType;
        public iTween.EaseType easeType = iTween.EaseType.linear;
    }

    // シリアライズ 

    [SerializeField]
    private MoveInfo[] moveTargets;

    // フィールド 

    private int mIslandIndex;

    // メソッド 
    
    /// <summary>
    /// 初期化
    /// </summary>
	void Start ()
    {
        mIslandIndex = 0;
        // With no targets nothing starts, because the other methods index moveTargets directly.
        if (moveTargets.Length > 0)
        {
            MoveToTarget(mIslandIndex);
            RotateToTarget(mIslandIndex);
        }
	}

    public void MoveToTarget(int index)
    {
        Hashtable args = new Hashtable();
        args.Add("position", moveTargets[index].position);
        args.Add("time", moveTargets[index].time);
        args.Add("delay", moveTargets[index].delay);
        args.Add("oncomplete", "MoveCompleteHandler");
        args.Add("looptype", moveTargets[index].loopType );
        args.Add("easetype", moveTargets[index].easeType);

        iTween.MoveTo(gameObject, args);
    }

    public void RotateToTarget(int index)
    {
        Hashtable args = new Hashtable();

        // Uses the target transform's world rotation as Euler angles.
        Vector3 rotation = moveTargets[index].position.rotation.eulerAngles;

        args.Add("x", rotation.x);
        args.Add("y", rotation.y);
        args.Add("z", rotation.z);
        args.Add("time", moveTargets[index].time);
        args.Add("delay", moveTargets[index].delay);
        args.Add("looptype", moveTargets[index].loopType);
        args.Add("easetype", moveTargets[index].easeType);

        iTween.RotateTo(gameObject, args);
    }

    public void MoveCompleteHandler()
    {
        if (moveTargets[mIslandIndex].loopType != iTween.LoopType.none)
        {
            return;
        }

        // With three targets, for example, the index wraps to 0 after index 2 finishes and the
        // first target starts again.
        mIslandIndex++;
        if (mIslandIndex >= moveTargets.Length)
        {
            mIslandIndex = 0;
        }

        MoveToTarget(mIslandIndex);
        RotateToTarget(mIslandIndex);
    }

    public void Stop()
    {
        // Stops both the move and the rotate tweens; mIslandIndex is kept, but nothing in this
        // class restarts the sequence afterwards.
        iTween.Stop(gameObject);
    }
}
