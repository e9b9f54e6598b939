/*
 * Holds the settings of one shuriken type, with the same fields as the throw scripts plus an
 * isBigShuriken flag. The constructor copies each argument into its same-named field without
 * checks.
 */
using UnityEngine;

public class Shuriken
{
    public string nameShuriken;
    public Sprite distanceArrow;
    public int damage;
    public int bullet;
    public int howToThrow;
    public float velocity;
    public float speedScroll;
    public int indexSound;
    public bool isBigShuriken;

    public  Shuriken(string nameShuriken,Sprite distanceArrow,int damage,int bullet,int howToThrow,float velocity,float speedScroll,int indexSound,bool isBigShuriken)
    {
        this.nameShuriken = nameShuriken;
        this.distanceArrow = distanceArrow;
        this.damage = damage;
        this.bullet = bullet;
        this.howToThrow = howToThrow;
        this.velocity = velocity;
        this.speedScroll = speedScroll;
        this.indexSound = indexSound;
        this.isBigShuriken = isBigShuriken;
    }
  }
