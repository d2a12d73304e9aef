/*
 * Fires the player's bullets from this object at the angle taken from orientation, gated by a
 * cooldown that also fills the CoolDownBar. Mode 1 fires one bullet per click, mode 2 also keeps
 * firing while the button is held, and mode 3 fires a spread. Start derives the cooldown from the
 * mode and GameManager.ReloadMod, so ShootingType must be set before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootBullet : MonoBehaviour
{
    public GameObject bullet;
    public float ShootAngle;
    public float CoolDown;
    public float CurrentCoolDown;
    public float RandomRotation;
    public int ShootingType;
    public int TimesToShoot = 10;
    public LookAtCamera   orientation;
    public Image CoolDownBar;
    public bool isShooting;
    public AudioClip ShootSound;
    public AudioSource audiosource;
    void Start()
    {
        // With a ReloadMod of 0.8, single is 0.8 s, auto 0.16 s and multi 1.2 s; any other type
        // keeps the inspector CoolDown.
        switch(ShootingType)
        {
            case 1:
                CoolDown = 1 * GameManager.ReloadMod; break;
            case 2:
                CoolDown = 0.2f * GameManager.ReloadMod;
                break;
            case 3:
                CoolDown = 1.5f * GameManager.ReloadMod;
                break;
        }
        // Starting with a full cooldown lets the first click fire at once.
        CurrentCoolDown = CoolDown;
    }

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            if (CurrentCoolDown >= CoolDown)
            {
                CurrentCoolDown = 0f;
                ShootAngle = orientation.angle;

                switch (ShootingType)
                {
                    case 1:
                        Instantiate(bullet, transform.position, Quaternion.Euler(0, 0, ShootAngle));
                        audiosource.PlayOneShot(ShootSound);
                        break;
                    case 2:
                        Instantiate(bullet, transform.position, Quaternion.Euler(0, 0, ShootAngle));
                        audiosource.PlayOneShot(ShootSound);
                        break;
                    case 3:
                        // The loop runs TimesToShoot + 1 times, so the default of 10 gives 11
                        // bullets within 25 degrees either side, with a single sound.
                        for (int i = 0; i <= TimesToShoot; i++)
                        {
                            RandomRotation = Random.Range(-25f, 25f);
                            Instantiate(bullet, transform.position, Quaternion.Euler(0, 0, ShootAngle + RandomRotation));
                        }
                        audiosource.PlayOneShot(ShootSound);
                        break;
                }
            }
        }
        if (Input.GetButtonDown("Fire1"))
        {
                isShooting = true;
            
           
        }
        if (Input.GetButtonUp("Fire1"))
        {
                isShooting = false;
            
           
        }
        // In auto mode the press above may already have reset the cooldown this frame, so this
        // fires again only after the cooldown refills.
        if (isShooting)
        {
            if (CurrentCoolDown >= CoolDown)
            {
                if (ShootingType == 2)
                {
                    CurrentCoolDown = 0f;
                    ShootAngle = orientation.angle;
                    Instantiate(bullet, transform.position, Quaternion.Euler(0, 0, ShootAngle));
                    audiosource.PlayOneShot(ShootSound);
                }
            }
        }
        
        // The bar shows the fraction of the cooldown that has elapsed; above 1 it reads as full
        // while the timer keeps growing.
        CurrentCoolDown += Time.deltaTime;
        CoolDownBar.fillAmount = CurrentCoolDown / CoolDown;

    }

}
