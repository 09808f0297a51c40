using UnityEngine;
using Game;

/// <summary>
/// Lives in the menu scene, the game's first scene: it loads the game data before any screen
/// reads it and saves it when the application quits from the menus.
/// </summary>
public class UIMenuManager : MonoBehaviour
{
    private static UIMenuManager _instance;

    public static UIMenuManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        GameData.InitGameData();
    }

    public void PopupMenu(UIMenuBase _menu)
    {
        _menu.gameObject.SetActive(true);
    }

    void OnApplicationQuit()
    {
        GameData.SaveGameData();
    }
}
