using UnityEngine;

/// <summary>
/// Plain data holder for a roster character: its name, its animator controller and whether it is
/// playable.
/// </summary>
public class Ninja
{
    public string nameCharacter;
    public RuntimeAnimatorController animatorController;
    public bool isPlayable;
    public Ninja(string nameCharacter, RuntimeAnimatorController animatorController, bool isPlayable)
    {
        this.nameCharacter = nameCharacter;
        this.animatorController = animatorController;
        this.isPlayable = isPlayable;
    }
}
