using UnityEngine;

/// <summary>
/// Drives one blend shape of a SkinnedMeshRenderer. Amount runs from 0 to 1 and the blend shape
/// weight from 0 to 100, so an Amount of 0.6 sets the weight to 60.
/// </summary>
public class SWBlendShapeTarget : SWAnimationTarget
{
    private int blendShapeIndex;
    private SkinnedMeshRenderer meshRenderer;
    private float amount;

    public SWBlendShapeTarget(string name, int index, SkinnedMeshRenderer renderer)
    {
        blendShapeIndex = index;
        meshRenderer = renderer;
    }

    public override float Amount
    {
        get { return amount; }
        set
        {
            amount = value;
            if (meshRenderer != null)
            {
                meshRenderer.SetBlendShapeWeight(blendShapeIndex, value * 100f);
            }
        }
    }
}
