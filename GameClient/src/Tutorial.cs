/*
 * Tracks tutorial progress; EndTutorial marks status and step Finished and, when loading from the
 * net, sends the EndTutorial command.
 */
using System;

[Serializable]
public class Tutorial
{
	public TutorialStatus tutorialStatus = TutorialStatus.Started;
	public TutorialStep currentStep = TutorialStep.EnterName;

	public void EndTutorial()
	{
		tutorialStatus = TutorialStatus.Finished;
		currentStep = TutorialStep.Finished;
		if (GVar.Instance.loadFromNet)
		{
			NetClient.SendCommand("EndTutorial");
		}
	}
}
