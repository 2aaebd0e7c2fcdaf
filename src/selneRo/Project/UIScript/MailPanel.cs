/*
 * Defines an NGUI panel whose constructor, Awake and Show only forward to NGUIBasePanel, adding
 * nothing of their own.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class MailPanel : NGUIBasePanel
    {
        public MailPanel()
            : base()
        {
        }

        protected override void Awake()
        {
            base.Awake();
        }

        public override void Show()
        {
            base.Show();
        }
    }
}
