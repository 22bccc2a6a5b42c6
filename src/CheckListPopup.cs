using UnityEngine;

/// <summary>
/// The level's check list: under the container, "Step1" to "Step5" each show their "Tick" child
/// when the page has done that step.
/// </summary>
public class CheckListPopup : BasePopUp
{
    protected override void OnStart()
    {
        base.OnStart();
        GamePageManager page = GamePageManager.gamePageInstance;
        bool[] steps = { page.STEP_1, page.STEP_2, page.STEP_3, page.STEP_4, page.STEP_5 };
        for (int i = 0; i < steps.Length; i++)
        {
            Transform tick = container.Find("Step" + (i + 1) + "/Tick");
            if (tick)
            {
                tick.gameObject.SetActive(steps[i]);
            }
        }
    }
}
