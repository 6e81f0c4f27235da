/*
 * Switches a titled button between a highlighted look (white background at 50/255 alpha, opaque
 * white text, size 28 by default) and a dimmed look (black at 100/255, text at 70% alpha, size
 * 24).
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTitle : MonoBehaviour
{
    public Image _backgroud;
    public Text _txt;
    public void Enable(int fontSZ = 28)
    {
        Color colorBackground = Color.white;
        colorBackground.a = 50f / 255;
        Color colorText = Color.white;
        _backgroud.color = colorBackground;
        _txt.color = colorText;
        _txt.fontSize = fontSZ;
    }
    public void Disable(int fontSZ = 24)
    {
        Color colorBackground = Color.black;
        colorBackground.a = 100f / 255;
        Color colorText = Color.white;
        colorText.a = 0.7f;
        _backgroud.color = colorBackground;
        _txt.color = colorText;
        _txt.fontSize = fontSZ;
    }
}
