/*
 * Each frame, moves the object forward or back by the vertical input axis times speed, with a
 * vertical push while Jump or Q is pressed and a downward one for E, and turns it about Y by the
 * horizontal axis.
 */
using UnityEngine;
namespace IxvaRex
{

    public class MdsCharaMove : MonoBehaviour
    {

        [SerializeField] private float m_speed = 3f;

        [SerializeField] private float m_gravity = 9.81f;

        [SerializeField] private float m_jumpPower = 15f;

        private Vector3 m_moveDirection = Vector3.zero;

        public MdsCharaMove(float gravity)
        {
            m_gravity = gravity;
        }

        void Start()
        {

        }


        void Update()
        {
            // Rebuilt each frame, so a jump push lasts one frame only: at power 15 and 60 fps it
            // lifts the object about 0.25 units.
            m_moveDirection =
                new Vector3(0, 0, Input.GetAxis("Vertical"));
            m_moveDirection *= m_speed;

            if (Input.GetButtonDown("Jump"))
            {
                m_moveDirection.y += m_jumpPower;

            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                m_moveDirection.y += m_jumpPower;

            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                m_moveDirection.y -= m_jumpPower;

            }

            // Turns up to 100 degrees per second; Translate then uses the object's own axes, so
            // forward follows this turn.
            gameObject.transform.Rotate(0, 100 * Input.GetAxis("Horizontal") * Time.deltaTime, 0);
            gameObject.transform.Translate(m_moveDirection * Time.deltaTime);
        }
    }
}
