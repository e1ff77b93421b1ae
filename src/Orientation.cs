/*
 * Switches a GridLayoutGroup between a fixed row count for landscape sizes and a fixed column
 * count otherwise. The size comes from the screen at Start, on every edit-mode frame, or from
 * TestResolutionAdapter.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Orientation : MonoBehaviour
{
    private GridLayoutGroup layout;

    private void Awake()
    {
        layout = GetComponent<GridLayoutGroup>();
    }

    private void Start()
    {
        OnResolutionChanged(Screen.width, Screen.height);
    }

    public void OnResolutionChanged(int width, int height)
    {
        // A square size counts as portrait.
        if (width > height)
        {
            layout.constraint = GridLayoutGroup.Constraint.FixedRowCount;
        }
        else
        {
            layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        }
    }

    private void Update()
    {
        if (!Application.isPlaying)
        {
            OnResolutionChanged(Screen.width, Screen.height);
        }
    }
}
