/*
 * Moves the camera from mouse and axis input each frame. The right button turns it by yaw and
 * pitch, the middle button drags it sideways, the Vertical and Horizontal axes move it forward and
 * sideways, and the scroll wheel moves it along its view. Keypad 1 to 3 start a one-second glide
 * to a fixed pose through MoveOverSeconds. co holds that running coroutine so any manual input can
 * stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveCamera : MonoBehaviour {
    public float lookSpeedH = 1f;
    public float lookSpeedV = 1f;
    public float zoomSpeed = 1f;
    public float dragSpeed = 3f;
    /// <summary>
    /// yaw and pitch are in degrees and written back as the whole rotation, so they must match the
    /// current orientation before the right-button look adds to them.
    /// </summary>
    public float yaw;
    public float pitch;
    Coroutine co;

    void Start() {
        // Seeding from the current rotation avoids a jump on the first look.
        yaw = transform.rotation.eulerAngles.y;
        pitch = transform.rotation.eulerAngles.x;
    }

    void Update() {
        if(Input.GetMouseButton(1)) {
            if(co != null)
                StopCoroutine(co);
            yaw += lookSpeedH * Input.GetAxis("Mouse X");
            pitch -= lookSpeedV * Input.GetAxis("Mouse Y");
            transform.eulerAngles = new Vector3(pitch, yaw, 0f);
        }
        if(Input.GetMouseButton(2)) {
            if(co != null)
                StopCoroutine(co);
            // Negated so the view moves against the mouse, and scaled by Time.deltaTime so the
            // drag is tied to time rather than frame rate.
            transform.Translate(-Input.GetAxisRaw("Mouse X") * Time.deltaTime * dragSpeed, -Input.GetAxisRaw("Mouse Y") * Time.deltaTime * dragSpeed, 0);
        }
        if(Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0) {
            if(co != null)
                StopCoroutine(co);
            // 1.5 times Time.deltaTime gives up to 1.5 units per second at full axis input.
            float vert = Input.GetAxis("Vertical") * 1.5f;
            float horiz = Input.GetAxis("Horizontal") * 1.5f;
            vert *= Time.deltaTime;
            horiz *= Time.deltaTime;
            transform.Translate(horiz, 0, vert);
        }
        if(Input.GetAxis("Mouse ScrollWheel") != 0) {
            if(co != null)
                StopCoroutine(co);
            transform.Translate(0, 0, Input.GetAxis("Mouse ScrollWheel") * zoomSpeed, Space.Self);
        }
        if(Input.GetKeyDown(KeyCode.Keypad1)) {
            if(co != null)
                StopCoroutine(co);
            // Set to the target angles, though MoveOverSeconds overwrites them from the live
            // rotation each frame.
            yaw = 1.74f;
            pitch = -2.27f;
            Quaternion rot = Quaternion.Euler(new Vector3(pitch, yaw, 0f));
            co = StartCoroutine(MoveOverSeconds(this.gameObject, new Vector3(1.332417f, 0.893434f, -1.960706f), rot , 1f));
        }
        if(Input.GetKeyDown(KeyCode.Keypad2)) {
            if(co != null)
                StopCoroutine(co);
            yaw = -0.16f;
            pitch = 82.2299f;
            Quaternion rot = Quaternion.Euler(new Vector3(pitch, yaw, 0f));
            co = StartCoroutine(MoveOverSeconds(this.gameObject, new Vector3(1.812374f, 1.683943f, -1.183478f), rot, 1f));
        }
        if(Input.GetKeyDown(KeyCode.Keypad3)) {
            if(co != null)
                StopCoroutine(co);
            yaw = 90.34f;
            pitch = -10.27013f;
            Quaternion rot = Quaternion.Euler(new Vector3(pitch, yaw, 0f));
            co = StartCoroutine(MoveOverSeconds(this.gameObject, new Vector3(0.6177535f, 0.8571215f, -1.108117f), rot, 1f));
        }
    }

    /// <summary>
    /// Interpolates position and rotation from the starting pose by elapsedTime / seconds, once per
    /// frame; with seconds 1 and 0.25 elapsed it is a quarter of the way. Afterwards position is
    /// set exactly to end. yaw and pitch are read back each frame, so a manual look after the glide
    /// continues from the current orientation.
    /// </summary>
    public IEnumerator MoveOverSeconds (GameObject objectToMove, Vector3 end, Quaternion endRot, float seconds) {
        float elapsedTime = 0;
        Vector3 startingPos = objectToMove.transform.position;
        Quaternion startingRot = objectToMove.transform.rotation;
        while (elapsedTime < seconds) {
            objectToMove.transform.position = Vector3.Lerp(startingPos, end, (elapsedTime / seconds));
            objectToMove.transform.rotation = Quaternion.Lerp(startingRot, endRot, (elapsedTime / seconds));
            elapsedTime += Time.deltaTime;
            yaw = this.transform.rotation.eulerAngles.y;
            pitch = this.transform.rotation.eulerAngles.x;
            yield return new WaitForEndOfFrame();
        }
        objectToMove.transform.position = end;
    }
}
