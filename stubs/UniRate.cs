// Stand-in for UniRate, the store's rate-this-game prompt. There is no store and no network here: it
// keeps asking until the player has rated, and rating only records that the store was asked for.
using UnityEngine;

public class UniRate
{
    static UniRate instance;
    public static UniRate Instance => instance ?? (instance = new UniRate());
    internal static void Forget() => instance = null;

    /// <summary>Whether the player has rated; the store would open its page.</summary>
    public bool RatedThisVersion { get; private set; }
    public int PromptsShown { get; private set; }

    public bool ShouldPromptForRating() => !RatedThisVersion;

    public void ShowPrompt()
    {
        PromptsShown++;
        Engine.Print("store", "rate-this-game prompt shown");
    }

    public void RateIfNetworkAvailable()
    {
        RatedThisVersion = true;
        Engine.Print("store", "rating page asked for (no network here)");
    }
}
