/*
 * Holds app-wide settings in one static instance that other scripts read, such as whether sounds
 * may overlap and the ad timing values, and resolves the server address.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SettingController : MonoBehaviour
{
    public bool development;
    public static SettingController Instance = null;
    public bool enabledSimultaneousSounds;
    public string appname, serverAddress;
    public int readingTimeAllowedBeforeAd = 13;
    public float adReductionFactor = 1.3f;
    public bool localhost;
    public Color mainColor, secondColor;

    public string android_url;
    public string ios_url;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        
    }

    public string GetServerAddress()
    {
        // With localhost set, the fixed local address replaces the configured serverAddress.
        return localhost ? "http://localhost:3000/" : serverAddress;
    }
}
