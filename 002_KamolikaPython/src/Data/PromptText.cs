/*
 * Entity for one stored prompt. A new instance gets a 24-character ID from Seed, user "auto",
 * prompt type 1, model "openai" and both timestamps at local construction time, and Name must be
 * unique in the database.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Kamolika.Python.Data
{
    public class PromptText
    {
        [Key]
        [Required]
        public string ID { get; set; } = Seed.ToID();
        [Required]
        public string Text { get; set; }
        [Required]
        public string User { get; set; } = "auto";
        [Required]
        public string Name { get; set; }
        [Required]
        public int PromptType { get; set; } = 1;
        public string Model { get; set; } = "openai";
        public string DictionaryData { get; set; }
        public DateTime Created { get; set; } = DateTime.Now;
        public DateTime Updated { get; set; } = DateTime.Now;
    }
}
