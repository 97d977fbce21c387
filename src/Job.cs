/*
 * Computes the root mean square of the first size samples into OutData when ThreadFunction runs.
 * OnFinished does nothing.
 */
using UnityEngine;

public class Job : ThreadedJob
{

    private float[] sampleData;
    private int size;

    public float OutData;

    public Job(float[] sampleData, int size)
    {
        this.sampleData = sampleData;
        this.size = size;
    }

    protected override void ThreadFunction()
    {
        float sum = 0f;
        for (int i = 0; i < size; i++)
        {
            sum += sampleData[i] * sampleData[i];
        }
        // For example, samples 3 and 4 with size 2 give sqrt((9 + 16) / 2) ≈ 3.54. A size of 0
        // gives 0/0, which is NaN.
        OutData = Mathf.Sqrt(sum / size);
    }

    protected override void OnFinished()
    {

    }
}
