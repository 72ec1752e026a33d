/*
 * UILabel extensions that add a LabelNumberChange to the label's object or reuse the one already
 * there, set its display mode, and start the animation. The component is shared, so a new call on
 * the same label replaces any change still running.
 */
using UnityEngine;
using System;

public static class LabelNumberChangeExtension  {

    /// <summary>
    /// Starts from whatever number the label currently shows.
    /// </summary>
    public static void changeNumberTo(this UILabel label, long to, float duration, float preDly=0) {
        // The label's text must parse as a number; a blank label or 02:05 throws FormatException.
        var orgNum = Convert.ToInt64( label.text);
        var changer = NGUITools.AddMissingComponent<LabelNumberChange>(label.gameObject);
        changer.displayMode = LabelNumberChange.kDisplayMode.number;
        changer.startChange(orgNum, to, duration, preDly);
    }

    public static void changeNumber(this UILabel label, long from, long to, float duration, float preDly=0) {
        var changer = NGUITools.AddMissingComponent<LabelNumberChange>(label.gameObject);
        changer.displayMode = LabelNumberChange.kDisplayMode.number;
        changer.startChange(from, to, duration, preDly);
    }

    public static void changeTimeMinSec(this UILabel label, long from, long to, float duration, float preDly=0) {
        var changer = NGUITools.AddMissingComponent<LabelNumberChange>(label.gameObject);
        changer.displayMode = LabelNumberChange.kDisplayMode.timeMinSec;
        changer.startChange(from, to, duration, preDly);
    }
}
