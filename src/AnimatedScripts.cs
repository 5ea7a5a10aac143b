/// <summary>Name of animatic conversations.</summary>
public enum AnimatedScripts
{
    // carlaInterrogation
    carlaCallsCop,
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so carlaCallsCop is 0 and this
    /// member 1; the // lines only group names.
    /// </summary>
    carlaCallsCop_carlaWillStopCop,
    // copIntBoth
    copIntBoth_knowsAboutCopAndFather_false,
    copIntBoth_ReleaseBoth,
    copIntBoth_understandsCopMotivations_false,
    copIntBoth_understandsCopMotivations_true,
    // copInterrogatesSarah & finalDialogWithCop
    copInterrogatesSarah,
    /// <summary>
    /// Members that differ only by a _true or _false suffix are separate values, and adding a
    /// member anywhere shifts every later value.
    /// </summary>
    finalDialogWithCop_heardBrotherIsKiller_false,
    sarahLongConfession_heardAboutNewspaperInnocence_true,
    sarahLongConfession_heardAboutNewspaperInnocence_false,
    whatDoWeDoNow_00,
    // fatherInterrogation
    askAboutElizabethIntro,
    askAboutElizabethIntro_livedOfficeFlashback,
    askAboutElizabethReal_BeAlone,
    askAboutElizabethReal_endBeAlone,
}
