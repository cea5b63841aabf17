// The level table: what each level scene holds (kinds spawned, orbs, time, abilities, tutorial, boss,
// music, Dr Rylus's intro lines), derived from the unlocks the game's code names.
using System.Linq;

/// <summary>
/// One level. Kinds, one letter each: w warts, b/g/y blue/green/yellow lantern, R red, G green, B blue,
/// P pink, O orange, X bomb, F fury, and the extras i inverto, r repair bots, o rainbow orb.
/// Boss: "" none, "1" boss1, "2" boss2, "34" boss3 with boss4.
/// </summary>
public record Level(string Name, string Kinds, int Orbs, int Seconds, ability Ability, tutorial Tutorial,
    bgTrack Track, string Boss, params string[] Intro)
{
    /// <summary>
    /// Lower case and upper case mean different kinds, so 'b' is the blue lantern and 'B' is the
    /// blue virus.
    /// </summary>
    public bool Has(char kind) => Kinds.IndexOf(kind) >= 0;
    /// <summary>
    /// True only for the two table rows whose names start with ARCADE, ARCADE_Normal and
    /// ARCADE_Hard.
    /// </summary>
    public bool Arcade => Name.StartsWith("ARCADE");
}

/// <summary>
/// Holds the fixed level table, a lookup by name, and the tutorial line that LevelScene shows on
/// the HUD.
/// </summary>
public static class Levels
{
    /// <summary>
    /// Names the level "Lv" + n and picks the boss from n: 10 gives "1", 25 gives "2", 26 gives
    /// "34", and every other level gets "".
    /// </summary>
    static Level L(int n, string kinds, int orbs, int seconds, ability a, tutorial t, bgTrack track, params string[] intro) =>
        new Level("Lv" + n, kinds, orbs, seconds, a, t, track, n == 10 ? "1" : n == 25 ? "2" : n == 26 ? "34" : "", intro);

    /// <summary>
    /// Lv1..Lv26 come in order, followed by the two arcade rows. The arcade rows are built directly
    /// with Boss "" and tutorial none, so they have no boss and no instruction line. Because intro
    /// is a params argument, the strings after the track become the Intro lines.
    /// </summary>
    public static readonly Level[] All =
    {
        L(1, "wbgy", 3, 90, ability.none, tutorial.lantern, bgTrack.track1, "Right, let's calibrate the scanner on a harmless sample.", "Pop four lanterns of one colour."),
        L(2, "wbgy", 5, 90, ability.none, tutorial.weed, bgTrack.track1, "These warts are harmless, but they clutter the cell.", "Clear them as you go."),
        L(3, "wbgyR", 4, 90, ability.none, tutorial.red, bgTrack.track2, "A red strain! It spreads in clusters.", "Link four reds, then strike."),
        L(4, "wbgyR", 6, 90, ability.biolaser, tutorial.bioclaw, bgTrack.track2, "Time to field-test my Bio-Claw.", "One press grabs every virus of a kind."),
        L(5, "wbgyR", 8, 105, ability.biolaser, tutorial.none, bgTrack.track1, "No hand-holding today.", "Fill the tray before the clock runs out."),
        L(6, "wbgyG", 4, 90, ability.biolaser, tutorial.green, bgTrack.track3, "Green spores, and they cling together.", "Hold one and drag across four."),
        L(7, "wbgyRG", 8, 105, ability.biolaser, tutorial.none, bgTrack.track3, "The greens are multiplying.", "Keep your fingers moving."),
        L(8, "wbgyO", 4, 90, ability.biolaser, tutorial.orange, bgTrack.track2, "These orange ones hide underground.", "Call them up, then take them down together."),
        L(9, "wbgyRGOo", 10, 120, ability.biolaser, tutorial.none, bgTrack.track4, "A strange shimmer keeps appearing.", "If you see a rainbow, grab it."),
        L(10, "wyRGO", 16, 180, ability.biolaser, tutorial.none, bgTrack.boss1, "Something big is stirring in the core!", "Feed it the right orbs to break its armour."),
        L(11, "wbgyRGOo", 6, 105, ability.inject, tutorial.injection, bgTrack.track3, "My new serum can rewrite a virus.", "Inject the warts to make what you need."),
        L(12, "wbgyRGOB", 4, 90, ability.bio_and_inject, tutorial.blue, bgTrack.track4, "A blue strain, very stubborn.", "Link four, then tap one again."),
        L(13, "wbgyRGOBo", 10, 120, ability.bio_and_inject, tutorial.none, bgTrack.track5, "The sample is getting crowded.", "Choose your targets carefully."),
        L(14, "wbgyRGOBP", 4, 90, ability.bio_and_inject, tutorial.pink, bgTrack.track4, "This one has four eyes. I'll call her Lola.", "Grow her heads and let her swallow her neighbours."),
        L(15, "wbgyRGOBPo", 12, 120, ability.bio_and_inject, tutorial.none, bgTrack.track5, "Halfway through the culture.", "Don't let up now."),
        L(16, "wbgyX", 4, 90, ability.bio_and_inject, tutorial.bomb, bgTrack.track6, "Careful, these ones explode!", "Set off four bombs in a row."),
        L(17, "wbgyRGOBPXo", 12, 135, ability.bio_and_inject, tutorial.none, bgTrack.track5, "Bombs and blues together. Lovely.", "Plan each chain before you tap."),
        L(18, "wbgyF", 4, 90, ability.bio_and_inject, tutorial.fury, bgTrack.track6, "A fury strain that fires back!", "Shoot around the cell to tag the others."),
        L(19, "wbgyRGOBPXFo", 10, 120, ability.biotics, tutorial.biotics, bgTrack.track5, "A dose of antibiotics. Use it wisely.", "It skips a target you cannot reach."),
        L(20, "wbgyRGOBPXFo", 14, 150, ability.all3, tutorial.none, bgTrack.track6, "Every strain at once now.", "Show them what a virologist can do."),
        L(21, "wyRGOBPXFi", 4, 90, ability.all3, tutorial.inverto, bgTrack.track5, "The field around this cell is flipping!", "Tap the switch to swap the charge."),
        L(22, "wyRGOBPXFio", 12, 150, ability.all3, tutorial.none, bgTrack.track6, "Positive, negative, keep up.", "Watch which way the tray is charged."),
        L(23, "wyRGOBPXFir", 4, 90, ability.all3, tutorial.repair, bgTrack.track5, "Repair bots? Who sent these?", "Stop the wheel on the virus you need."),
        L(24, "wyRGOBPXFiro", 14, 150, ability.all3, tutorial.none, bgTrack.track6, "Bots, switches and every strain at once.", "One last push before the core."),
        L(25, "wBPXF", 16, 180, ability.all3, tutorial.none, bgTrack.boss2, "The second core beast has woken up.", "Hit each of its parts with the right orbs."),
        L(26, "wyRGOBPXF", 32, 240, ability.all3, tutorial.none, bgTrack.boss3, "Two of them at once. This is it.", "Bring both down and we can all go home."),
        new Level("ARCADE_Normal", "wbgyRGOBPo", 10, 60, ability.all3, tutorial.none, bgTrack.track1, "", "An endless culture. How long can you keep up?", "Every ten orbs buys you more time."),
        new Level("ARCADE_Hard", "wyRGOBPXFo", 10, 60, ability.all3, tutorial.none, bgTrack.track4, "", "Hard mode. This sample shows no mercy.", "Keep the combo going for bonus time."),
    };

    /// <summary>
    /// Matches the exact, case-sensitive name and returns null when no row has it.
    /// </summary>
    public static Level Find(string name) => All.FirstOrDefault(l => l.Name == name);

    /// <summary>The line a tutorial level types into the HUD once play begins (none for other levels).</summary>
    public static string Instruction(tutorial t) => t switch
    {
        tutorial.lantern => "Tap four lanterns of the same colour.",
        tutorial.weed => "Tap the warts to clear space.",
        tutorial.red => "Tap a red virus, then tap it again when four glow.",
        tutorial.bioclaw => "Press Bio-Claw, then tap a virus to claw all of its kind.",
        tutorial.green => "Hold a green virus and drag across four.",
        tutorial.orange => "Tap an orange virus to raise them all, tap again to pop them.",
        tutorial.blue => "Tap blue viruses to link four, then tap one again.",
        tutorial.pink => "Tap Lola three times, then once more to burst.",
        tutorial.bomb => "Tap four bombs to set them off.",
        tutorial.fury => "Tap a fury virus, then tap again to fire.",
        tutorial.injection => "Press Injection, then tap a wart to change it.",
        tutorial.biotics => "Use AntiBiotics to skip a target that is missing.",
        tutorial.inverto => "Tap the Inverto switch to flip the charge.",
        tutorial.repair => "Tap a repair bot, then stop the wheel on the target.",
        _ => null,
    };
}
