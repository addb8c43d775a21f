namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// The kind of a library item or timeline element. A later name that is one thing seen from
    /// another piece of code is declared as an alias of the first.
    /// </summary>
    public enum LibraryName
    {
        Undefined,

        // Libraries and groups of the clip library
        Clips,
        Intros,
        DeviceStorage,
        StandardClips,
        CustomizeMixClips,
        CustomizeMixOutros,
        Import,
        Movies,
        MusicImport,

        // Library items
        Picture,
        Video,
        Clip = Video,
        OtherVideo = Video,
        Title,
        TitleText = Title,
        Logo,
        Intro,
        Outro,
        Music,
        Sound = Music,
        SoundEffects,
        FunSound = SoundEffects,
        Graphics,
        GRAPHICS = Graphics,
        GRAPHIC = Graphics,
        Overlay = Graphics,
        Transitions,
        Transition = Transitions,
        SuperMovie,
        TVCommercial,
        BuildIn,
        Background,
        SubTitle,
        Preset,
        PhotoTemplate,
        TitleBackground,
        TitleStyle,
        Audio,
        MUSIC_DEFAULT,
        MUSIC_IMPORTED,

        // Timeline elements
        Photo,
        SubBar,
        TitleInCostume,
        GRAPHICTIMELINE,
        Gaphic = GRAPHICTIMELINE,
        TimelineTransition,
        TransitionEffect = TimelineTransition,
        BackgroundMusic,
        VoiceOver,
        MUSIC_DEFAULT_TIMELINE,
        MUSIC_IMPORTED_TIMELINE
    }
}
