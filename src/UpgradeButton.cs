/*
 * Holds the upgrade id that GameManager writes into a button and reads back when that button is
 * chosen.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour
{
    public int ButtonUpgrade;
}
