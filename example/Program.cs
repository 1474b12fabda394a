// The start: builds the school, then reads standard input a line at a time. A line is an
// optional frame count (default 1), then the keys held in those frames; after them it prints
// the status. A blank line is one frame with nothing held.
using System;

School.Start();
string line;
int frames = 1;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    bool counted = words.Length > 0 && int.TryParse(words[0], out frames);
    School.Run(counted ? frames : 1, counted ? words[1..] : words);
    Console.WriteLine(School.Status());
}
