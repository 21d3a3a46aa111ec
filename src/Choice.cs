/*
 * Moves Cloud linearly to local x -24 over 24 seconds, restarting forever.
 */
using UnityEngine;
using DG.Tweening;

public class Choice : MonoBehaviour
{
  void Start()
  {
    transform.Find("Cloud").DOLocalMoveX(-24, 24).SetLoops(-1).SetEase(Ease.Linear);
  }
}
