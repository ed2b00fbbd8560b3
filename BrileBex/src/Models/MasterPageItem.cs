/*
 * Describes one side-menu entry: its label, icon image and the page type it targets.
 */
using System;

namespace BrileBex.Models
{
    class MasterPageItem
    {
        public MasterPageItem()
        {
            
        }
        public string Buttontext { get; set; }
        public string Icon { get; set; }
        public Type TargetType { get; set; }
    }
}
