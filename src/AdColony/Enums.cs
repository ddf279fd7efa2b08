/*
 * Declares value sets and two small interfaces spread over four namespaces, with no behavior of
 * their own. Every enum here uses implicit numbering, so members count from 0 in declaration
 * order. Reordering or inserting a member changes the stored integer of every member after it. The
 * interfaces only describe what implementers must expose.
 */
using System;

namespace AdColony
{
    public enum AdMetadataEducationLevelType
    {
        /// <summary>
        /// Unknown comes first, so it is 0 and is what an unassigned field of this type holds; the
        /// gender and marital status enums follow the same pattern.
        /// </summary>
        Unknown,
        GradeSchool,
        SomeHighSchool,
        HighSchool,
        SomeCollege,
        AssociateDegree,
        BachelorDegree,
        GraduateDegree,
    }

    public enum AdMetadataGenderType
    {
        Unknown,
        Male,
        Female,
    }

    public enum AdMetadataMaritalStatusType
    {
        Unknown,
        Single,
        Married,
    }

    public enum AdOrientationType
    {
        AdColonyOrientationPortrait,
        AdColonyOrientationLandscape,
        AdColonyOrientationAll,
    }

    public enum AdZoneType
    {
        AdColonyZoneTypeInterstitial,
        AdColonyZoneTypeBanner,
        AdColonyZoneTypeNative,
    }

    public enum AdsIAPEngagementType
    {
        AdColonyIAPEngagementEndCard,
        AdColonyIAPEngagementOverlay,
    }
}
namespace DoozyUI
{
    public enum SoundType
    {
        All,
        UIButtons,
        UIElements,
    }
}
namespace UnityEngine.UI.Extensions
{
    public enum AutoCompleteSearchType { ArraySort, Linq }
    public enum ResolutionMode { None, PerSegment, PerLine }
    public enum NavigationMode { Auto, Manual }
    public enum GradientDir
    {
        Vertical,
        Horizontal,
        DiagonalLeftToRight,
        DiagonalRightToLeft
    }

    public enum GradientMode
    {
        Global,
        Local

    }

    /// <summary>
	/// Interface create to store the shareable data/functionallity between the BoxSelecter and BoxSelectable classes
	/// </summary>
	public interface IBoxSelectable
    {
        bool selected { get; set; }
        bool preSelected { get; set; }
        Transform transform { get; }
    }

    /// <summary>
    /// Declared without an access modifier, so this interface is internal to its assembly, while
    /// IBoxSelectable is public.
    /// </summary>
    interface IScrollSnap
    {
        void ChangePage(int page);

        void SetLerp(bool value);

        /// <summary>
        /// Returns the current page that is being looked at.
        /// </summary>
        /// <returns></returns>
        int CurrentPage();

        /// <summary>
        /// Starts triggering screen change event.
        /// </summary>
        void StartScreenChange();
    }


}

namespace UnityEngine.UI.Extensions.ColorPicker
{
    public enum ColorValues
    {
        R,
        G,
        B,
        A,
        Hue,
        Saturation,
        Value

    }
}
