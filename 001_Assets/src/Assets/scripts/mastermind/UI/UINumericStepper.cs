/*
 * Integer stepper widget whose value lives in _value and changes only through the Value setter.
 * The setter checks the new value against either the MinValue..MaxValue range or the sorted
 * FixedValues list, writes the result into the optional input field and dispatches OnValueChanged.
 * The arrow buttons step by one, or move one slot along the fixed list, and the input field is
 * applied only on submit. OnStart wires these handlers and then sets Value to DefaultValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.UI
{
    [ExecuteInEditMode]
    public class UINumericStepper : UIWidget
    {
        #region Signals
        /// <summary>
        /// Dispatched with the stepper itself and the newly accepted value, after _value and any
        /// input text are updated.
        /// </summary>
        public Signal<UINumericStepper, int> OnValueChanged =
            new Signal<UINumericStepper, int>();
        #endregion

        #region Setup Properties

        [SerializeField]
        public UIButton LeftArrowButton;

        [SerializeField]
        public UIButton RightArrowButton;

        [SerializeField]
        public UIInput InputField;

        [SerializeField]
        [HideInInspector]
        public int MaxValue;

        [HideInInspector]
        [SerializeField]
        public int MinValue;

        [SerializeField]
        [HideInInspector]
        public int DefaultValue;
        #endregion

        #region Internal Properties
        private int _value;

        private List<int> _fixedValues;
        public List<int> FixedValues
        {
            get { return _fixedValues; }
            // Assigning a list also overwrites MaxValue and MinValue with its ends; for example
            // {5, 1, 10} sorts to [1, 5, 10], giving MinValue 1 and MaxValue 10. The stored index
            // is not updated until Value is next set.
            set
            {
                _fixedValues = value;
                if (_fixedValues != null)
                {
                    _fixedValues = _fixedValues.OrderBy(x => x).ToList(); //Need the sorted array to know which is min and max
                    MaxValue = _fixedValues.Last();
                    MinValue = _fixedValues.First();
                }
            }
        }

        /// <summary>
        /// Position of _value in _fixedValues, which the arrows use to find the neighbouring value.
        /// </summary>
        private int _fixedValueIndex;
        #endregion

        #region Initialization
        protected override void OnStart()
        {
            base.OnStart();

            EventDelegate.Add(LeftArrowButton.onClick, OnLeftArrowClick);
            EventDelegate.Add(RightArrowButton.onClick, OnRightArrowClick);

            if (InputField != null)
            {
                EventDelegate.Add(InputField.onSubmit, OnInputSubmit);
                EventDelegate.Add(InputField.onChange, OnInputChange);
                // Any text may be typed; filtering happens on submit, through int.TryParse and
                // then ValidateValue.
                InputField.validation = UIInput.Validation.None;
            }

            //Init to default
            Value = DefaultValue;
        }
        #endregion

        #region Counter Behavior
        /// <summary>
        /// Property for value -- validates input and updates input field.
        /// </summary>
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Setting the current value again does nothing: no validation, no field refresh
                // and no signal.
                if (value != _value)
                {
                    // A rejected value leaves _value alone and rewrites the input text to the last
                    // accepted value.
                    if (ValidateValue(value))
                    {
                        _value = value;
                        if (InputField != null)
                        {
                            InputField.value = _value.ToString();
                        }
                        if (_fixedValues != null)
                        {
                            //Update readonly fixed value index
                            _fixedValueIndex = _fixedValues.IndexOf(value);
                        }

                        OnValueChanged.Dispatch(this, Value);
                    }
                    else if (InputField != null)
                    {
                        //reinitialize input field
                        InputField.value = _value.ToString();
                    }
                }
            }
        }

        private bool ValidateValue(int newValue)
        {
            if (_fixedValues == null)
            {
                return (newValue >= MinValue && newValue <= MaxValue);
            }

            return _fixedValues.Contains(newValue);
        }

        /// <summary>
        /// With fixed values [1, 5, 10] and value 5 (index 1), left picks index 0 and gives 1;
        /// pressing again clamps to index 0, and setting 1 again does nothing.
        /// </summary>
        private void OnLeftArrowClick()
        {
            if (_fixedValues == null)
            {
                // Below MinValue this fails validation, so the value stays put.
                Value = Value - 1;
            }
            else if (_fixedValues.Count > 0)
            {
                //-1 from index, minimum of 0 zero
                Value = _fixedValues[Math.Max(_fixedValueIndex - 1, 0)];
            }
        }

        private void OnRightArrowClick()
        {
            if (_fixedValues == null)
            {
                Value = Value + 1;
            }
            else if (_fixedValues.Count > 0)
            {
                //+1, max of array count
                Value = _fixedValues[Math.Min(_fixedValueIndex + 1, _fixedValues.Count - 1)];
            }
        }

        private void OnInputChange()
        {
            //Not using right now, wait until the user hits enter
        }

        /// <summary>
        /// Unparseable text is replaced by the current value; parsed numbers still go through
        /// Value's validation.
        /// </summary>
        private void OnInputSubmit()
        {
            int parsedValue;
            if (int.TryParse(InputField.value, out parsedValue))
            {
                Value = parsedValue;
            }
            else
            {
                //reinitialize input field
                InputField.value = _value.ToString();
            }
        }
        #endregion

    }
}
