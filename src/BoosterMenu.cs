/*
 * Stores the most recently awakened instance in main, and StartLevel marks a booster as selected
 * for the current session.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Yurowm.GameCore;

public class BoosterMenu : MonoBehaviour {

    public static BoosterMenu main;
    
    void Awake() {
        main = this;
    }

    public void StartLevel() {
        SessionInfo.current.boosterSelected = true;
    }

}
