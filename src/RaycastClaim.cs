/*
 * An invisible UI Graphic: its mesh is always cleared and dirty calls do nothing, so it draws
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaycastClaim : Graphic
{
    public override void SetMaterialDirty()
    {
    }

    public override void SetVerticesDirty()
    {
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
