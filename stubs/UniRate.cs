// A stand-in of the rating prompt: it shows no dialog. The host plays the dialog and its answer
// through ShowPrompt, which raises the events that the answer gives.
using System;

public class UniRate {
	public static UniRate Instance = new UniRate();

	public event Action OnUserAttemptToRate, OnUserDeclinedToRate, OnUserWantReminderToRate, OnPromptedForRating;

	bool rated, declined;

	public bool ShouldPromptForRating() {
		return !rated && !declined;
	}

	// answer: rate, remind or decline.
	public void ShowPrompt(string answer) {
		if (OnPromptedForRating != null) OnPromptedForRating();
		if (answer == "rate") {
			rated = true;
			if (OnUserAttemptToRate != null) OnUserAttemptToRate();
		} else if (answer == "decline") {
			declined = true;
			if (OnUserDeclinedToRate != null) OnUserDeclinedToRate();
		} else if (OnUserWantReminderToRate != null) {
			OnUserWantReminderToRate();
		}
	}
}
