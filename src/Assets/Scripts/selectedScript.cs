/*
 * Declares two enums, one for the kinds of things that can be selected and one for which
 * information panel is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class selectedScript : MonoBehaviour {

    public enum selectedState { Tree, Building,Player,DisplayingBuilding, PalmTree};
    public enum infoState {Building,Weapons,Allies,Selecting,None};
    // Use this for initialization
    void Start () {

    }
}
