/*
 * Pushes the player each physics step from the "Move" input action. Both the force and the
 * sprite's size depend on the graphics' height. The sprite is flipped toward the last horizontal
 * direction, and the movement strength is passed to the animator.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace GARTADOR
{
    public class PlayerController : MonoBehaviour
    {
        [SerializeField] private PlayerInput _playerInput;
        private InputAction _moveAction;
        [SerializeField] private Rigidbody2D _rigidbody2D;
        [SerializeField] private AnimationCurve _curve;
        [SerializeField] private AnimationCurve _speedModifierY;
        [SerializeField] private Transform _graphics;
        [SerializeField] private float _speed = 10;
        [SerializeField] private Animator _animator;

        private int _lastSign = 1;

        private void Awake()
        {
            _moveAction = _playerInput.actions["Move"];
        }

        private void FixedUpdate()
        {
            Vector3 position = _graphics.position;
            float value = _curve.Evaluate(position.y);
            _graphics.localScale = new Vector3(value * _lastSign, value, value);

            Vector2 direction = _moveAction.ReadValue<Vector2>();

            Vector2 totalDirection = direction * _speedModifierY.Evaluate(position.y);

            _rigidbody2D.AddForce(totalDirection * (_speed * Time.deltaTime));

            int sign = Math.Sign(totalDirection.x);
            // With no horizontal input the previous facing is kept; a zero would squash the
            // scale's x to nothing.
            sign = sign == 0 ? _lastSign : sign;
            _lastSign = sign;

            // Example: a magnitude of 0.34 becomes 3.4 and rounds to 3.
            int castBlendValue = Mathf.RoundToInt(totalDirection.magnitude * 10);
            _animator.SetInteger(Speed, castBlendValue);
        }

        private static readonly int Speed = Animator.StringToHash("Speed");
    }
}
