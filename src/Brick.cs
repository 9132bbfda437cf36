using UnityEngine;

/// <summary>
/// Pooled brick that recolours itself once on Start; later respawns from the pool are recoloured by
/// GameController.SpawnBrick instead.
/// </summary>
public class Brick : MonoBehaviour {

    /// <summary>
    /// Set true for bricks spawned as extras, so destroying one does not spawn a replacement brick.
    /// </summary>
    public bool extraBrick;

    //called on start
    private void Start() {
        //call the randomize colour function
        ColorChange(); 
    }

    //randomizes colour
    private void ColorChange() {
        //update sprite colour to random RGB values
        gameObject.GetComponent<SpriteRenderer>().color = new Vector4(Random.Range(0f, 1.0f), Random.Range(0f, 1.0f), Random.Range(0f, 1f), 1);
    }

    //when the ball collides with the brick
    private void OnCollisionEnter2D(Collision2D collision) {
        //destroy brick
        GameController.gc.DestroyBrick(this,true);
    }
}
