/*
 * Button handlers that pop up hall windows through UIModule; the gallery handler then asks the
 * window to show its character view.
 */
using UIFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class OpenHallWindow : MonoBehaviour
{
    public void OpenInstructionWindow()
    {
        UIModule.Ins.PopUpWindow<InstructionWindow>();
    }
    public void OpenShopWindow()
    {
    }
    public void OpenGalleryWindow()
    {
        UIModule.Ins.PopUpWindow<GalleryWindow>().ShowCharacter();
    }
}
