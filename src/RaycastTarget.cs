/*
 * Paints a board texture with random rectangular patches copied from currentTexture wherever the
 * player clicks, keeps the painted-pixel count in PlayerPrefs across sessions, and reports
 * progress to ArtPaintProgressController. Update starts one checkFortexture coroutine per click
 * while the game state is end and PencilsManager still has children. It calls UiManager.win once
 * none are left and PencilController reports winning. When fewer than 1000 pixels remain, the full
 * picture is applied and ArtBoardsController is told after two seconds.
 */
using GALDAVO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RaycastTarget : MonoBehaviour {
    private Renderer rend;
    private Texture2D boardTexture;
    public Texture2D currentTexture;
    private int totalPixelsToPaint;
    private int currentPaintedPixels;
    private bool ended;
    private Vector3 endplace;
    private bool completedArt;
    public LayerMask mask;
    void Start() {
        totalPixelsToPaint = currentTexture.width * currentTexture.height;
        currentPaintedPixels = PlayerPrefs.GetInt("CurrentPaintedPixels");
        print("Still " + (totalPixelsToPaint - currentPaintedPixels) + " Pixels To Be Paint");
        boardTexture = GetComponent<Renderer>().material.mainTexture as Texture2D;
        // Progress is painted over total, reached as the inverse of total over painted: 250
        // painted of 1000 gives 4, then 0.25. With 0 painted, the float division gives infinity
        // and its inverse gives 0.
        float newFill = (float)totalPixelsToPaint / currentPaintedPixels;

        float fillLoaded = 1 / newFill;
        print("Value To BE FILLED" + (fillLoaded));

        ArtPaintProgressController.instance.updateProgress(fillLoaded);
    }
    private void Update() {
        if (!ended) {
            if (Input.GetMouseButtonDown(0) && gameEnded() && PencilsManager.instantce.childsCount() > 0) {
                StartCoroutine(checkFortexture());
            } else if (gameEnded() && PencilsManager.instantce.childsCount() <= 0 && PencilController.instance.isWinning()) {
                UiManager.instance.win();
                ended = true;
            }
        }
        if (completedArt) {
            // Moving half the remaining distance each frame, a target 8 units away becomes 4, then
            // 2, once move has set completedArt.
            transform.position = Vector3.Lerp(transform.position, endplace, 0.5f);
        }
    }

    private IEnumerator checkFortexture() {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
            Vector3 point = hit.point;
            PencilsManager.instantce.shootRandomChild(point, false);
            print("Hit point " + point);
            Renderer rend = hit.transform.GetComponent<Renderer>();
            Texture2D tex = rend.material.mainTexture as Texture2D;
            Vector2 pixelUV = hit.textureCoord;
            Vector2 offset = rend.material.mainTextureScale;
            pixelUV.x *= tex.width * offset.x;
            pixelUV.y *= tex.height * offset.y;
            // Random.Range on ints excludes the upper bound, so the patch is 100 to 249 pixels
            // wide and 100 to 149 tall.
            int v = Random.Range(100, 150);
            int u = Random.Range(100, 250);


            // Keeps the patch inside the picture.
            if ((int)pixelUV.x + u > currentTexture.width) {
                // For example, a 1024-wide picture hit at x 950 with u 200 cuts u to 74.
                u = currentTexture.width - (int)pixelUV.x;
            }
            if ((int)pixelUV.y + v > currentTexture.height) {
                v = currentTexture.height - (int)pixelUV.y;
            }
            Color[] cols = currentTexture.GetPixels((int)pixelUV.x, (int)pixelUV.y, u, v);


            // The count rises now, but it is saved and reported only after the wait and SetPixels
            // below.
            currentPaintedPixels += cols.Length;

            yield return new WaitForSeconds(1.3f);
            tex.SetPixels((int)pixelUV.x, (int)pixelUV.y, u, v, cols);
            // Apply uploads the changed pixels to the GPU; without it the patch stays invisible.
            tex.Apply();


            setCurrentPaintedpixels();

            int stillPixelsToPaint = totalPixelsToPaint - currentPaintedPixels;

            float newFill = (float)totalPixelsToPaint / currentPaintedPixels;

            float fillLoaded = 1 / newFill;
            print("Value To BE FILLED" + (fillLoaded));

            ArtPaintProgressController.instance.updateProgress(fillLoaded);

            if (stillPixelsToPaint < 1000) {
                GetComponent<Renderer>().material.mainTexture = currentTexture;
                print("Art Paint Finished Succesfully");
                // Resetting the saved count lets the next board start from zero.
                PlayerPrefs.SetInt("CurrentPaintedPixels", 0);
                currentPaintedPixels = 0;
                StartCoroutine(delayNextArtBoard());
            } else {
                print("Still there is " + stillPixelsToPaint + "  Pixels not painted");

            }

        }
    }

    IEnumerator delayNextArtBoard() {
        yield return new WaitForSeconds(2f);


        ArtBoardsController.instance.artBoardCompleted();

    }

    private IEnumerator applyPaintsOnPixels(Texture2D tex, int horizStart, int vertStart, int horizLength, int vertLength, Color[] pixelColor) {

        yield return new WaitForSeconds(1f);

    }
    private bool gameEnded() {
        return GameManager.instance.currentGameState == GameManager.GameState.end ? true : false;
    }
    private void setCurrentPaintedpixels() {
        PlayerPrefs.SetInt("CurrentPaintedPixels", currentPaintedPixels);
    }

    public void move(Vector3 t) {
        endplace = t;
        completedArt = true;


    }


}
