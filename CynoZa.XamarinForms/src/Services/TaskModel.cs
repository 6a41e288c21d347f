/*
 * Plain data holder for a task's id, title, content and creation time.
 */
using System;

namespace CynoZa.XamarinForms.Services
{
    public class TaskModel
    {
        public int       Id { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
