using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// UI controller: the buttons' pointer down and up handlers set PlayerAction's input flags; it
/// also holds the gold, kills and weapon slots, and runs the challenge, reward and back screens.
/// </summary>
public class ButtonAction : MonoBehaviour
{
    public static int goldTotal = 0;
    public static int enemyTotal = 0;
    public static int weaponIndex = 0;
    public static bool isIgnor = false;
    public static bool isShowChallenge = false;
    public static bool isShowReward = false;
    /// <summary>
    /// Slot i holds weapon type i: 0 bare hands, 1-4 swords, 5-6 hammers, 7 and up ranged, 12 the
    /// bomb.
    /// </summary>
    public static int[] listWeapon = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };
    public static int[] listWeaponEnergy = { 0, 25, 25, 25, 25, 25, 25, 5, 4, 3, 2, 1, 1, 10, 2 };
    public GameObject challengePanel;
    public GameObject rewardPanel;
    public GameObject backScreen;

    void Update()
    {
        challengePanel.SetActive(isShowChallenge);
        rewardPanel.SetActive(isShowReward);
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            backScreen.SetActive(true);
        }
        if (Input.GetKeyUp(KeyCode.J))
        {
            PlayerAction.isHoldPunch = false;
        }
        if (Input.GetKeyUp(KeyCode.K))
        {
            PlayerAction.isHoldKick = false;
        }
    }

    public void LeftDown()
    {
        PlayerAction.isLeft = true;
    }

    public void LeftUp()
    {
        PlayerAction.isLeft = false;
    }

    public void RightDown()
    {
        PlayerAction.isRight = true;
    }

    public void RightUp()
    {
        PlayerAction.isRight = false;
    }

    public void PunchDown()
    {
        PlayerAction.isPunch = true;
    }

    public void KickDown()
    {
        PlayerAction.isKick = true;
    }

    public void JumpDown()
    {
        PlayerAction.isJumb = true;
    }

    public void JumpUp()
    {
        PlayerAction.isJumb = false;
    }

    public void PowerDown()
    {
        PlayerAction.isPower = true;
    }

    public void PowerUp()
    {
        PlayerAction.isPower = false;
    }

    public void ThunderDown()
    {
        PlayerAction.isThunder = true;
    }

    public void ThunderUp()
    {
        PlayerAction.isThunder = false;
    }

    public void FireKickDown()
    {
        PlayerAction.isFireKick = true;
    }

    public void FireKickUp()
    {
        PlayerAction.isFireKick = false;
    }


    public void PunchUp()
    {
        PlayerAction.isPunch = false;
        PlayerAction.isHoldPunch = false;
    }

    public void KickUp()
    {
        PlayerAction.isKick = false;
        PlayerAction.isHoldKick = false;
    }

    public void Weapon()
    {
        weaponIndex = (weaponIndex + 1) % listWeapon.Length;
    }

    /// <summary>
    /// Takes the boss challenge: it loads the arena of this offer's number, counting ignored
    /// offers too, so offer 1 leads to arena 1 and offer 2 to arena 2.
    /// </summary>
    public void Accept()
    {
        int count = PlayerPrefs.GetInt("ChallengeCount") + 1;
        PlayerPrefs.SetInt("ChallengeCount", count);
        PlayerPrefs.SetInt("CurrentLevel", count);
        isShowChallenge = false;
        SceneManager.LoadScene(count);
    }

    public void Ignore()
    {
        PlayerPrefs.SetInt("ChallengeCount", PlayerPrefs.GetInt("ChallengeCount") + 1);
        isIgnor = true;
        isShowChallenge = false;
        Destroy(GameObject.Find("Boss(Clone)"));
        PlayerAction.isBoss = false;
    }

    public void Reward1()
    {
        SaveReward(1);
    }

    public void Reward2()
    {
        SaveReward(2);
    }

    /// <summary>
    /// Saves what PlayerAction.Start carries back into the street, scene 0.
    /// </summary>
    void SaveReward(int reward)
    {
        PlayerPrefs.SetInt("PlayerHP", GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAction>().CurrenBlood);
        PlayerPrefs.SetInt("PlayerMoney", goldTotal);
        PlayerPrefs.SetInt("PlayerScore", enemyTotal);
        PlayerPrefsX.SetIntArray("PlayerMP", listWeaponEnergy);
        PlayerPrefs.SetInt("GetReward", reward);
        isShowReward = false;
        SceneManager.LoadScene(0);
    }
}
