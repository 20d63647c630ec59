/*
 * Menu button driven by the mouse through Step, or from code through Over, Out and Select. Over
 * marks it hovered, shows the optional _over highlight and raises OnOver, and Out clears both. On
 * enable the caption is looked up by the text object's name. Step uses the Collider2D cached by
 * Init, so Init must run first.
 */
using GardeVo;
using UnityEngine;

namespace GardeVo
{
    public class Button : MonoBehaviour
    {
        public delegate void ClickDelegate(GardeVo.Button button);
        public delegate void OverDelegate(GardeVo.Button button);

        public event ClickDelegate OnClick;
        public event OverDelegate OnOver;

        [SerializeField]
        protected tk2dTextMesh _txt;

        [SerializeField]
        private GameObject _over;

        protected Collider2D _collider;

        /// <summary>
        /// Lets Step raise Over once when the pointer enters, instead of on every frame.
        /// </summary>
        protected bool _isOver;

        public virtual void Init()
        {
            this._collider = base.GetComponent<Collider2D>();
        }

        public void Select()
        {
            if (this.OnClick != null) OnClick(this);
        }

        public virtual void Over()
        {
            _isOver = true;

            if (_over != null)
                this._over.SetActive(true);

            this.DispatchOnOver();
        }

        protected void DispatchOnOver()
        {
            if (this.OnOver != null) OnOver(this);
        }

        public virtual void Out()
        {
            _isOver = false;

            if (_over != null)
                this._over.SetActive(false);
        }

        private void OnEnable()
        {
            if(_txt != null)
                this._txt.text = TextManager.instance.GetUIName(this._txt.gameObject.name);
        }

        public void Step()
        {
            // The mouse is projected through the UI camera and given this button's own z, so the
            // bounds test ignores depth.
            Vector3 p = Main.instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);
            Vector3 pos = new Vector3(p.x, p.y, base.transform.position.z);

            // Leaving the bounds does not call Out. The highlight clears only when something calls
            // Out, as ButtonList does when another button gets Over.
            if (this._collider.bounds.Contains(pos) && !_isOver)
            {
                this.Over();
            }

            if (Input.GetMouseButtonDown(0))
            {
                if (_isOver)
                {
                    if (_collider.bounds.Contains(pos))
                    {
                        if (OnClick != null)
                            OnClick(this);
                    }
                }
            }
        }

        public virtual void FocusOn()
        {
            
        }
    }
}
