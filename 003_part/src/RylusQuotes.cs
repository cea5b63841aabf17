/*
 * Holds the game's fixed text as public static string arrays: per-level quotes, quotes for losing,
 * level titles and gameplay tips. Because they are static, they are read as RylusQuotes.quotes and
 * so on without any instance of the component. Because they are not readonly, any code can replace
 * the arrays or edit their entries.
 */
using UnityEngine;

public class RylusQuotes : MonoBehaviour {
	
	/// <summary>
	/// Has 26 entries, indexes 0 to 25, the same count as title, so any index valid for one array
	/// is valid for the other.
	/// </summary>
	public static string[] quotes =
	{
		"Why do I even need to do these basic processes?", 
		"They dont call me a Doctor in virology for nothing!",
		"Enough warming up. Lets get into some live surgery!", 
		"I should write up some plugins to help automate some of these processes",
		"With the BioClaw, I should be able to handle tough situations later on!",
		"Fascinating... Could this virus have originated from another planet?!",
		"I must admit... space viruses are quite challenging compared to anything I've seen from Earth.", 
		"I should not have looked up images of Trypophobia on the internet!",
		"These cells might have answers to diseases we haven't been able to find a cure of!", 
		"Superbug schmooper bug... What would they call a Virology doctor of Intergalactic calibre?",
		"Note to self: I should totally patent this new serum as soon as I get back to Earth!",
		"In theory, viruses with big eyes mean that lifeforms from where it came might also have big eye?!",
		"This virus keeps becoming more sophisticated. I hope I can find a cure in time, before it gets overwhelming!",
		"Those who discover new viruses gets to name them... and I'm totally calling her Lola!",
		"Cell extraction complete! Now to writing boring documentation & instructions for amateurs back on Earth.",
		"With VIRA inactive, I will have to wait before I can get an analysis of this unusual virus.",
		"I gotta deal with Electro-magnetic fields on an organic matter as well?! I'm definitely asking for a payrise!",
		"Why does it almost feel like fighting enemies in a video game, rather than actual viruses!",
		"This is a very potent antibiotic. I'll need to use these sparingly and at the right moment.",
		"Phew... that was intense! But I should be able to use these cells to stabalise the mutation!",
		"Acquiring these synthetic cells will hopefuly allow me to decipher the bionic code!",
		"Thank goodness for my degree minoring in electrical engineering! There's job opportunities after all!",
		"I guess saving the world with these could add me some browning points to this years Nobel prize!",
		"Alright! I think im ready to re-engage the megavirus core again!",
		"With the synthesis of this bionic bug, I think I have enough data now to create the final serum!",
		"Zak better have captured all that data and not blame slow workplace internet! I better get going before this place collapses!"
	};

	/// <summary>
	/// Has 5 entries, indexes 0 to 4. The explicit new string[] form builds the same kind of array
	/// as the bare initializers used by the other fields.
	/// </summary>
	public static string[] loseQuotes = new string[]
	{
		"I cannot let this virus beat me. Innocent lives are on the line!",
		"I need to re-evaluate my strategy if I am to overcome this virus' defense",
		"Hmm... let me give it another shot. I'm sure I'll be able to solve this next time round!",
		"I've gathered some good intel on how the virus works. I'm sure I'll be able overcome it on another try!",
		"I have never failed to defeat a virus and I'm not going to start failing now. Let's go again!"
		
	};

	/// <summary>
	/// Has 26 short names, one for each entry in quotes by position.
	/// </summary>
	public static string[] title =
	{
		"Virology",
		"Equations",
		"Crimson",
		"Trial",
		"Plugins",
		"Flagellum",
		"Chromatin",
		"Trypophy",
		"Inhibitor",
		"SuperBug",
		"Serums",
		"Cylcops",
		"Membrane",
		"Lola",
		"Genome",
		"Detonate",
		"Thyroid",
		"Fireball",
		"AntiBody",
		"Glandular",
		"Inverted",
		"Techno",
		"NanoTech",
		"Epidemy",
		"MegaBug",
		"OmegaBug"
	};

	/// <summary>
	/// Has 11 entries, indexes 0 to 10. Each entry already begins with "TIP: ", so code that shows
	/// one needs no prefix of its own.
	/// </summary>
	public static string[] tips = 
	{
		"TIP: Try to use antibiotics ASAP if you know you dont have enough viruses required.",
		"TIP: If you collect ORANGE viruses, remember there will be 0 orange virus remaining after!",
		"TIP: Try to use bioclaw on a virus with a good amount, so you can remove alot in one go!",
		"TIP: Best wait until theres alot of black warts before using the bioclaw, to not waste the cooldown!",
		"TIP: Try to use antibiotics asap if you know you dont have enough viruses required",
		"TIP: Pink Virus is great for helping you get rid of useless viruses!",
		"TIP: Use Antibiotics on purple virus if possible... it probably saves you more time!",
		"TIP: Check upcoming virus requirements, before using Bioclaw. You dont want to claw away things you need!",
		"TIP: Try to keep the combo going, to receive a higher time bonus!",
		"TIP: The key to a highscore is to not break the combo, and receive huge time bonuses!",
		"TIP: Dont waste time watching and wait on all the death animations. Keep tapping away!"
	};
}
