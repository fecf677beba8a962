/*
 * Base type that lets any cut scene be skipped through InteruptCutScene.
 */
using UnityEngine;

public abstract class CutsceneInterface : MonoBehaviour
{
    public abstract void InteruptCutScene();
}
