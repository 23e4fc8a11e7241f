/*
 * Shared enumerations for display mode, console message severity, release kind, interface language
 * and scene identifiers. SceneManager loads scenes by the text of SceneNames members, and
 * LanguageManager looks up XML elements by the text of Vernacular members.
 */
namespace Globals
{
    public enum DisplayMode
    {
        Schooling,
        Shoaling
    }

    public enum MessageType
    {
        Debug,
        Success,
        Message,
        Warning,
        Error
    }

    //BUILDS

    public enum ReleaseSetting
    {
        Debug,
        Beta,
        Published
    }

    //LANGUAGE
    public enum Vernacular
    {
        English,
        BahasaMalaysia,
    }

    //Scenes
    public enum SceneNames
    {
        NotSet,
        MenuStart,
        MenuLoading,
        MenuEnd,
        FishSchooling
    }
}
