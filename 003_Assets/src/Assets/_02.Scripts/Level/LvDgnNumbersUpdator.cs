using UnityEngine;


/// <summary>
/// Counts a label from one number to another over a set time. StartUpdate sets up the count, Update
/// writes the prefix and an interpolated value each frame, and StopUpdate ends the count by writing
/// the exact destination. IsEnabled only shows or hides the label; the count runs either way.
/// </summary>
public class LvDgnNumbersUpdator : MonoBehaviour
{
	//================================================================
	// [Members]
	//================================================================

    [HideInInspector]
    public int destinationNumber = 0;

    float elapsedTime = 0f;
    int beforeNumber = 0;
    int currentNumber = 0;
    bool isUpdating = false;

	//================================================================
	// [Properties]
    public UILabel NumberValueLabel;
    public float updateDurationTime = 1f;
    public string prefix = string.Empty;

	//================================================================
	// [Functions]
    public bool IsEnabled
    {
        get { return NumberValueLabel.gameObject.activeSelf; }
        set { NumberValueLabel.gameObject.SetActive(value); }
    }

	void Update()
	{
        if (!isUpdating)
            return;

        // A zero duration would divide by zero below, so the label jumps straight to the
        // destination.
        if (updateDurationTime == 0f)
        {
            StopUpdate();
            return;
        }

        // Mathf.Lerp clamps t to 0..1 and the cast truncates: counting 0 to 100 over 1 s shows 25
        // at 0.255 s. Elapsed time is advanced after this line, so the first frame shows the start
        // number.
        currentNumber = (int)Mathf.Lerp(beforeNumber, destinationNumber, elapsedTime / updateDurationTime);

        elapsedTime += Time.deltaTime;
        NumberValueLabel.text = prefix + currentNumber.ToString();

        // The last interpolated value can fall short, and StopUpdate then writes destinationNumber
        // exactly.
        if (elapsedTime >= updateDurationTime)
        {
            StopUpdate();
            return;
        }
	}

    //================================================================
    // [Functions]

    public void StartUpdate(float updateDurationTime, int beforeNumber, int destinationNumber)
    {
        elapsedTime = 0f;
        this.updateDurationTime = updateDurationTime;
        this.beforeNumber = beforeNumber;
        this.destinationNumber = destinationNumber;

        // A count that is already running is replaced and starts over from the new start number.
        isUpdating = true;
    }

    public void StopUpdate()
    {
        isUpdating = false;
        currentNumber = destinationNumber;
        elapsedTime = 0f;

        NumberValueLabel.text = prefix + currentNumber.ToString();
    }
}
