/*
 * Button handlers: SwitchArrowBotton sets the player's DirectionArrowTop to true, and
 * SwitchArrowTop sets it to false.
 */
using UnityEngine;

public class SpawerShurikenScript : MonoBehaviour
{
    public void SwitchArrowBotton()
    {
        PlayerScript.instance.DirectionArrowTop = true;
    }

    public void SwitchArrowTop()
    {
        PlayerScript.instance.DirectionArrowTop = false;
    }

  }
