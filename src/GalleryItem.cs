/*
 * Holds references to one gallery entry's character and monster objects, its name text and its
 * images, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryItem : MonoBehaviour
{
    public GameObject charactar;
    public GameObject monster;
    public Text monsterName;
    public Image charaImg;
    public Image charaElementImg;
    public Image monsterImg;

}
