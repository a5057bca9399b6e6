using UnityEngine;

public class Welcome : MonoBehaviour
{
    public GameObject SettingsObject; // Settings display

    void Start()
    {
    }

    void Update()
    {
        
    }

    //Game Start Button
    void GameStartButton()
    {
        // Loads whichever scene sits at build index 1 in the build settings.
        Application.LoadLevel(1);
    }

    //Settings PopUp
    void Settings()
    {
        SettingsObject.SetActive(true);
    }

    //Comapany Website URL
    void Website()
    {
        // Opens in the platform's external browser, leaving the game.
        Application.OpenURL("http://studio.example/index.html");
    }

    //Facebook Company PAGE URL
    void Facebook()
    {
        Application.OpenURL("https://www.facebook.com/ExampleStudio");
    }

    //Twitter Company URL
    void Twitter()
    {
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }

    //Google Company URL
    void Google()
    {
        Application.OpenURL("https://plus.google.com/000000000000000000000/about");
    }

    //Settings Close
    void SettingsClose()
    {
        // Hides the same object that Settings shows.
        SettingsObject.SetActive(false);
    }

    //Quit the Game
    void GameQuitButton()
    {
        
        // Ignored while running in the editor.
        Application.Quit();
    }
}
