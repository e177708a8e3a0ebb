using UnityEngine;

public class SineFrequencyScript : MonoBehaviour
{
	public float[] frequencies;
	float increment;
	float frame;
    public float frequency = 440;
    public float theta = 0.05f;
    private float outputSampleRate = 44100;
	
	#region Unity Standard Functions

	void Awake()
	{
		// The tone is generated for the device's own output rate.
		outputSampleRate = AudioSettings.outputSampleRate;
	}

	/// <summary>
	/// Runs on the audio thread and fills interleaved samples. Only the first two channels of each
	/// frame are written.
	/// </summary>
	void OnAudioFilterRead(float[] data, int channels)
    {
        // this is how far the angle advances per sample
        float angleStep = 2 * Mathf.PI * (frequency / outputSampleRate);

         // make local version of our accumulator
         float localtheta = theta;

        // length of 'data' is how many samples it needs to fill
           for (int i = 0; i < data.Length; i+=channels)
              {
                     // the actual output value
                     data[i] = Mathf.Sin(localtheta);
                      
                     // if you want to do stereo, do this too
                     if (channels == 2)
                     {
                         data[i + 1] = data[i];
                     }
                      
                      // increase by the angle step, kept within one turn so the float
                      // keeps its precision
                      localtheta = (localtheta + angleStep) % (2 * Mathf.PI);

                 }

           // store the angle for next time
          theta = localtheta;
 }
	#endregion
}
