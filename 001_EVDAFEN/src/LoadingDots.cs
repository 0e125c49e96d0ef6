/*
 * Animates a text mesh as a loading indicator, adding one " ." per interval in real time and
 * wrapping back to a single dot after DotCount steps.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class LoadingDots : MonoBehaviour {
    protected float lastDotChange;
    protected int currentDotCount;
    protected tk2dTextMesh textMesh;
    public float Interval;
    public int DotCount;

    void Start() {

        this.lastDotChange = Time.realtimeSinceStartup;
        this.currentDotCount = 0;
        this.textMesh = GetComponent<tk2dTextMesh>();
    }

    void UpdateText()
    {
        this.textMesh.text = this.Repeat(" .", this.currentDotCount+1);
        this.textMesh.Commit();
    }

    public string Repeat(string value, int repeatCount)
    {
        // Joining repeatCount+1 null strings puts the separator between them, giving repeatCount
        // copies; for example 3 yields " . . .".
        return string.Join(value, new string[repeatCount + 1]);
    }

    void Update()
    {
        if (Time.realtimeSinceStartup > this.lastDotChange + Interval)
        {
            this.lastDotChange = Time.realtimeSinceStartup;
            this.currentDotCount = (this.currentDotCount + 1) % DotCount;
            this.UpdateText();
        }
    }
}
