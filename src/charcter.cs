/*
 * Drives the player ball with a CharacterController while cameraScript.cango is set and
 * cameraScript.isend is not. Each frame it checks for a fall below y = -2, allows up to two jumps
 * per landing, applies gravity and moves the ball diagonally. Corner cubes it touches set the x
 * direction. Triggers end the run on DeathArea, finish it on EndCube and collect gems. Either
 * death path spawns the explosion, stops the run, shakes the camera and runs gameover.
 */
using UnityEngine;
using System.Collections;

public class charcter : MonoBehaviour
{
    public GameObject boom;
    public GameObject gameoverObj;
    public GameObject endUI;
    public static GameObject boomglobal;
    public float speed = 0.003f;
    /// The speed of the character's jump.
    public float jumpSpeed = 8.0F;
    /// The gravity for the character.
    public float gravity = 20.0F;

    private Vector3 moveDirection = Vector3.zero;
    private int jumptimes = 1;
    /// <summary>
    /// Starts at 2, so every run heads toward +x until a corner cube turns it.
    /// </summary>
    private int runStatus = 2;//0 静止 1 往左 2 往右

    void Update()
    {
        if (!cameraScript.cango || cameraScript.isend)
            return;
#region 判断死亡
        // Once cango is cleared here, Update returns early from the next frame on, so this fires
        // once per run.
        if (transform.position.y < -2)
        {
            Debug.Log("death!");
            boomglobal = Instantiate(boom, transform.position, Quaternion.identity);
            cameraScript.cango = false;
            cameraScript.shake();
            StartCoroutine("gameover");
        }
#endregion
        CharacterController controller = GetComponent<CharacterController>();
        if (controller.isGrounded)
        {
            // The jump counter goes back to 0 on the ground. It starts at 1, so before the first
            // landing only one air jump is allowed. The fall speed also goes back to 0, so it
            // doesn't keep growing while the ball rolls and drop it at once off an edge.
            jumptimes = 0;
            moveDirection.y = 0;
        }
        #region  点击则跳动
        if (Input.GetMouseButtonDown(0))
        {
            // mousePosition counts up from the bottom, so presses in the top tenth of the screen
            // never jump. On a 1920-pixel-tall screen that means presses above 1728.
            if (Input.mousePosition.y < Screen.height * 0.9)
            {
                // No jump once the ball has dropped below -0.5, so a falling ball cannot climb
                // back out.
                if (transform.position.y >= -0.5f) {
                    // With the default values the first jump is 8 and the second 7.2. Against
                    // gravity 20, the first jump rises for 0.4 s and about 1.6 units. Further taps
                    // still raise the count but do nothing until the ball lands.
                    if (jumptimes == 0)
                    {
                        moveDirection.y = jumpSpeed;
                    }
                    else if (jumptimes == 1)
                    {
                        moveDirection.y = jumpSpeed * 0.9f;
                    }
                    jumptimes++;
                }
            }
        }
        #endregion
        // 跳动重力计算
        moveDirection.y -= gravity * Time.deltaTime;
        #region 左右移动
        // x and z both move at 1.4 units per second, so the ball runs at 45 degrees across the xz
        // plane.
        if (runStatus != 0)
        {
            if (runStatus == 2)
            {
                moveDirection.x = 1.4f;
            }
            else
            {
                moveDirection.x = -1.4f;
            }
            moveDirection.z = 1.4f;
        }
        #endregion
        controller.Move(moveDirection * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        // Corner, death and end triggers sit under a parent cube. A gem is matched only when it
        // has no parent.
        if (other.transform.parent != null)
        {
            #region 触碰到转角
            if (other.name == "ConerCube" && other.transform.parent != null)
            {
                CubeBase sc = other.transform.parent.gameObject.GetComponent<CubeBase>();
                if (sc != null)
                {
                    // Only a Corner-type cube turns the ball: isleft selects direction 1, and
                    // otherwise direction 2.
                    if (sc.cbTpye == cubeTpye.Corner)
                    {
                        if (sc.isleft)
                        {
                            runStatus = 1;
                        }
                        else
                        {
                            runStatus = 2;
                        }
                    }
                }
            }
            #endregion
            #region 跳出安全区域以前为死亡
            if (other.name == "DeathArea")
            {
                Debug.Log("death!");
                boomglobal = Instantiate(boom, transform.position,Quaternion.identity);
                cameraScript.cango = false;
                cameraScript.shake();
                StartCoroutine("gameover");
            }
            #endregion

            #region 碰到终点
            if (other.name == "EndCube")
            {
                Debug.Log("EndCube!");
                // isend stops Update at once, and the ball is placed on the end cube's x and z at
                // a fixed height. cango stays set for 4 s, until gotEnd clears it, so the camera
                // keeps moving until then.
                cameraScript.isend = true;
                Vector3 endpos = other.transform.parent.position;
                transform.position = new Vector3(endpos.x, 0.2100052f, endpos.z);
                StartCoroutine("gotEnd");
                Instantiate(endUI);
            }
            #endregion
        }
        else
        {
            if (other.name == "gem")
            {
                gemScript gm = other.GetComponent<gemScript>();
                if (gm != null)
                {
                    gm.dogot();
                }
            }
        }
    }

    public void doDeath()
    {
    }
    IEnumerator gotEnd()
    {
        yield return new WaitForSeconds(4);
        cameraScript.cango = false;
    }
    /// <summary>
    /// The ball is moved far out of view instead of being destroyed at once. Destroying it would
    /// stop this coroutine before the time scale is lowered. The 0.5 s wait runs at normal speed
    /// because the time scale is still 1.
    /// </summary>
    IEnumerator gameover()
    {
        Instantiate(gameoverObj);
        gameObject.transform.position = new Vector3(2000,5000,1000);

        yield return new WaitForSeconds(0.5f);
        // This leaves the game almost frozen instead of at 0, so effects barely move until the
        // next scene's UICamera.Start resets the time scale.
        Time.timeScale = 0.001f;
        Destroy(gameObject);
    }
}
