/*
 * Runs one wave per load of the scene. Awake advances the static Wave counter, resets the static
 * modifiers on wave 1, sets the enemy quota, hands the chosen shooting mode to the gun and fills
 * the three upgrade buttons. The static fields carry the wave number, modifiers and unlocked
 * firing modes across scene reloads; EnemyController, ShootBullet and Spawner read them. WaveDone,
 * called by the last dying enemy, stops player input and shows the wave-complete menu.
 * ApplyUpgrade accepts one pick per wave, ChangeFire stores the mode for the next wave, and
 * ShowModes reveals the unlocked mode buttons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Statics survive scene loads, so these values build up across waves until wave 1 resets them.
    /// </summary>
    public static float Wave=0;
    public static float WaveMinEnemies=4;
    public static float HealthMod=1;
    public static float SpeedMod=1;
    public static float ReloadMod=1;
    /// <summary>
    /// BulletMod scales the damage enemies take, and ReloadMod scales ShootBullet cooldowns.
    /// </summary>
    public static float BulletMod=1;
    public static int Firingtype = 1; // 1 = Normal, 12 = auto, 13 = multi, 123 = both
    public static int shootingType =1; // 1 = normal, 2 = auto, 3 = multi
    /// <summary>
    /// Enemy quota for this wave is WaveMinEnemies + 2 * Wave, e.g. 10 on wave 3; Spawner compares
    /// its WaveEntities count against it.
    /// </summary>
    public float WaveEnemies;
    /// <summary>
    /// up1 and up2 hold the first two rolled ids so later rolls avoid them; up3 only records the
    /// last roll.
    /// </summary>
    public int up1;
    public int up2;
    public int up3;
    public TMP_Text wave;
    public GameObject WaveCompMenu;
    public GameObject playerObj;
    /// <summary>
    /// Holds the three upgrade buttons, indexed by the ApplyUpgrade slot minus one; Upgradesprite
    /// needs at least six sprites for SetupUpgrade.
    /// </summary>
    public GameObject[] Upgrades;
    public bool FirstWave;
    /// <summary>
    /// Set once an upgrade is taken; Awake clears it again each wave.
    /// </summary>
    public bool Allreadychoose;
    public GameObject auto;
    public GameObject multi;
    public GameObject single;
    public GameObject[] Firing;
    public GameObject gun;
    private PlayerController playercon;
    private ShootBullet shootbullet;
    public Sprite[] Upgradesprite; 


    void Awake()
    {
        Allreadychoose = false;
        // Wave goes up on every Awake; MenuButtons.Play sets it to 0 first, so a new game starts
        // at wave 1 and takes the reset branch below.
        Wave+=1;
        wave.text = "Wave - " + Wave.ToString();
        if (Wave == 1)
        {
            WaveMinEnemies = 4;
            HealthMod = 1;
            SpeedMod = 1;
            ReloadMod = 1;
            BulletMod = 1;
            Firingtype = 1;
            shootingType = 1;
            Spawner.CurEntities = 0;
        }
        // playerObj is reused: first to reach the player's controller, then the cursor's
        // ShootBullet, so it ends up holding the cursor.
        playerObj = GameObject.Find("Player");
        playercon = playerObj.GetComponent<PlayerController>();
        playerObj = GameObject.Find("cursor");
        shootbullet = playerObj.GetComponent<ShootBullet>();
        WaveEnemies = WaveMinEnemies + (2 * Wave);
        // Set in Awake so the mode chosen through ChangeFire on the last wave-complete screen is
        // in place before ShootBullet.Start computes its cooldown.
        gun.GetComponent<ShootBullet>().ShootingType = shootingType;
        // Rolls three distinct upgrade ids from 1 to 5 (1 to 4 once both modes are unlocked),
        // checked against up1 and up2, and assigns one to each button.
        foreach (GameObject Upgrade in Upgrades)
        {
            // The int overload of Random.Range excludes the upper bound, so this yields 1 to 5.
            int upgradeNumber = Random.Range(1, 6);
            // Id 5 is rerolled once Firingtype is 123, because both firing modes are then already
            // unlocked.
            while (upgradeNumber == up1 || upgradeNumber == up2 || (upgradeNumber == 5 && Firingtype == 123))
            {
                upgradeNumber = Random.Range(1, 6);
            }
            // The first roll fills up1 and the second fills up2, while the third is stored only in
            // up3; this relies on up1 and up2 starting at 0.
            if (up1 == 0)
            {
                up1 = upgradeNumber;
            }
            else if (up2 == 0)
            {
                up2 = upgradeNumber;
            }
            up3 = upgradeNumber;
            SetupUpgrade(Upgrade, upgradeNumber);
        }
    }

    /// <summary>
    /// Sets one button's sprite, label and ButtonUpgrade id. Ids 1 to 4 map to Upgradesprite 0 to
    /// 3. Id 5 becomes Unlock Auto (id 5, sprite 4) or Unlock Multi (id 6, sprite 5), depending on
    /// which mode is still locked.
    /// </summary>
    private void SetupUpgrade(GameObject upgrade, int upgradeNumber)
    {
        Image upgradeImage = upgrade.GetComponent<Image>();
        TMP_Text textComponent = upgrade.GetComponentInChildren<TMP_Text>();
        UpgradeButton upgradeScript = upgrade.GetComponent<UpgradeButton>();
        switch (upgradeNumber)
        {
            case 1:
                upgradeImage.sprite = Upgradesprite[0];
                upgradeScript.ButtonUpgrade = 1;
                textComponent.text = "Stronger Health";
                break;

            case 2:
                upgradeImage.sprite = Upgradesprite[1];
                upgradeScript.ButtonUpgrade = 2;
                textComponent.text = "Faster Speed";
                break;

            case 3:
                upgradeImage.sprite = Upgradesprite[2];
                upgradeScript.ButtonUpgrade = 3;
                textComponent.text = "Quicker Reload";
                break;

            case 4:
                upgradeImage.sprite = Upgradesprite[3];
                upgradeScript.ButtonUpgrade = 4;
                textComponent.text = "Bigger Impact Bullets";
                break;

            case 5:
                if (Firingtype == 1)
                {
                    // With neither mode unlocked, a draw of 1 or 2 picks which unlock to offer.
                    int randomtype = Random.Range(1, 3);
                    switch (randomtype)
                    {
                        case 1:
                            upgradeImage.sprite = Upgradesprite[4];
                            upgradeScript.ButtonUpgrade = 5;
                            textComponent.text = "Unlock Auto";
                            break;

                        case 2:

                            upgradeImage.sprite = Upgradesprite[5];
                            upgradeScript.ButtonUpgrade = 6;
                            textComponent.text = "Unlock Multi";
                            break;
                    }
                }
                else if (Firingtype == 12)
                {
                    upgradeImage.sprite = Upgradesprite[5];
                    upgradeScript.ButtonUpgrade = 6;
                    textComponent.text = "Unlock Multi";
                }
                else if (Firingtype == 13)
                {
                    upgradeImage.sprite = Upgradesprite[4];
                    upgradeScript.ButtonUpgrade = 5;
                    textComponent.text = "Unlock Auto";
                }
                else if (Firingtype == 123)
                {
                    // Reached only if id 5 arrives with both modes unlocked, which the reroll loop
                    // in Awake prevents; it picks a fresh id from 1 to 5 without the up1 and up2
                    // checks.
                    SetupUpgrade(upgrade, Random.Range(1, 6));
                }
                break;
        }
    }


    public void WaveDone()
    {
        // Disabling the player controller and the cursor's ShootBullet stops player input while
        // the menu is open.
        playercon.enabled = false;
        shootbullet.enabled = false;
        WaveCompMenu.SetActive(true);
        ShowModes();
    }
    /// <summary>
    /// slot is the button number from 1 to 3 and indexes Upgrades[slot - 1]. Allreadychoose
    /// allows one pick per wave.
    /// </summary>
    public void ApplyUpgrade(int slot)
    {
        if (Allreadychoose == false) 
        {
            Button button = Upgrades[slot - 1].GetComponent<Button>();
            UpgradeButton type = Upgrades[slot - 1].GetComponent<UpgradeButton>();
            Allreadychoose = true;
            // The three slot cases run the same code against the button in that slot.
            switch (slot)
            {
                case 1:
                    switch (type.ButtonUpgrade)
                    {
                        case 1:
                            // Each pick removes 0.1, and only while the value is still above 0.1;
                            // e.g. a HealthMod of 1 becomes 0.9 after one pick.
                            if (HealthMod > 0.1f) { HealthMod -= 0.1f; }
                            // The chosen button is disabled so it can't be pressed again.
                            button.interactable = false;
                            break;

                        case 2:
                            SpeedMod += 0.1f;
                            button.interactable = false;
                            break;

                        case 3:
                            if (ReloadMod > 0.1f) { ReloadMod -= 0.1f; }
                            button.interactable = false;
                            break;

                        case 4:
                            BulletMod += 0.1f;
                            button.interactable = false;
                            break;
                        case 5:
                            // Unlocking auto from single gives 12; from any other state the code
                            // treats multi as already unlocked and gives 123.
                            if (Firingtype == 1) { Firingtype = 12; }
                            else { Firingtype = 123; }
                            // Calling ShowModes here reveals the newly unlocked mode button on the
                            // menu that is already open.
                            ShowModes();
                            button.interactable = false;
                            break;

                        case 6:
                            if (Firingtype == 1) { Firingtype = 13; }
                            else { Firingtype = 123; }
                            ShowModes();
                            button.interactable = false;
                            break;
                    }
                    break;
                case 2:
                    switch (type.ButtonUpgrade)
                    {
                        case 1:
                            if (HealthMod > 0.1f) { HealthMod -= 0.1f; }
                            button.interactable = false;
                            break;

                        case 2:
                            SpeedMod += 0.1f;
                            button.interactable = false;
                            break;

                        case 3:
                            if (ReloadMod > 0.1f) { ReloadMod -= 0.1f; }
                            button.interactable = false;
                            break;

                        case 4:
                            BulletMod += 0.1f;
                            button.interactable = false;
                            break;
                        case 5:
                            if (Firingtype == 1) { Firingtype = 12; }
                            else { Firingtype = 123; }
                            ShowModes();
                            button.interactable = false;
                            break;

                        case 6:
                            if (Firingtype == 1) { Firingtype = 13; }
                            else { Firingtype = 123; }
                            ShowModes();
                            button.interactable = false;
                            break;
                    }
                    break;
                case 3:
                    switch (type.ButtonUpgrade)
                    {
                        case 1:
                            if (HealthMod > 0.1f) { HealthMod -= 0.1f; }
                            button.interactable = false;
                            break;

                        case 2:
                            SpeedMod += 0.1f;
                            button.interactable = false;
                            break;

                        case 3:
                            if (ReloadMod > 0.1f) { ReloadMod -= 0.1f; }
                            button.interactable = false;
                            break;

                        case 4:
                            BulletMod += 0.1f;
                            button.interactable = false;
                            break;
                        case 5:
                            if (Firingtype == 1) { Firingtype = 12; }
                            else { Firingtype = 123; }
                            ShowModes();
                            button.interactable = false;
                            break;

                        case 6:
                            if (Firingtype == 1) { Firingtype = 13; }
                            else { Firingtype = 123; }
                            ShowModes();
                            button.interactable = false;
                            break;
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Stores the mode for the next wave and disables only the active mode's button, so the others
    /// stay selectable; types outside 1 to 3 change no buttons.
    /// </summary>
    public void ChangeFire(int type)
    {
        shootingType = type;
        switch (type)
        {
            case 1:
                single.GetComponent<Button>().interactable = false;
                auto.GetComponent<Button>().interactable = true;
                multi.GetComponent<Button>().interactable = true;
                break;
            case 2:
                single.GetComponent<Button>().interactable = true;
                auto.GetComponent<Button>().interactable = false;
                multi.GetComponent<Button>().interactable = true;
                break;
            case 3:
                single.GetComponent<Button>().interactable = true;
                auto.GetComponent<Button>().interactable = true;
                multi.GetComponent<Button>().interactable = false;
                break;

        }
    }
    /// <summary>
    /// Only ever activates buttons and never hides them; a Firingtype of 1 leaves all of them as
    /// they are.
    /// </summary>
    public void ShowModes()
    {
        if (Firingtype == 12)
        {
            auto.SetActive(true);
        }
        else if (Firingtype == 13)
        {
            multi.SetActive(true);
        }
        else if (Firingtype == 123)
        {
            auto.SetActive(true);
            multi.SetActive(true);
        }

    }
}
