/*
 * Swaps this object's renderer material to show the given uniform color.
 */
using UnityEngine;

[RequireComponent (typeof(Renderer))]

public class PlayerColor : MonoBehaviour {

    public Renderer _renderder;

    public void setUniformColor(Material uniformColor) {
        _renderder.material = uniformColor;
    }

    void Start () {
		
	}

}
