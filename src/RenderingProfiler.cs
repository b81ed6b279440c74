/*
 * Exposes the counters of a UnityFrameStatsBuffer created in Awake through one getter per counter,
 * each returning object; this component never refreshes the buffer itself.
 */
using UnityEngine;

public class RenderingProfiler : MonoBehaviour {
  
  UnityFrameStatsBuffer mFrameInfo;

  void Awake(){
    mFrameInfo = new UnityFrameStatsBuffer();
  }

  void Start ()
  {
  }

  /// <summary>
  /// Calling any getter before Awake throws, because the buffer is still null.
  /// </summary>
  public object getDrawCallCount()
  {
    return mFrameInfo.drawCallCount;
  }

  public object getTriCount(){ return mFrameInfo.triCount; }
  public object getVrtCount(){ return mFrameInfo.vertCount; }
  public object getBatchedDrawCallCount(){ return mFrameInfo.batchedDrawCallCount; }
  public object getBatchedTris(){ return mFrameInfo.batchedTris; }
  public object getBatchedVerts(){ return mFrameInfo.batchedVerts; }
  public object getDrawCallTime() { return mFrameInfo.drawCallTime; }
  public object getBatchDt() { return mFrameInfo.batchDt; }

  // Update is called once per frame
  void Update ()
  {
  }
}
