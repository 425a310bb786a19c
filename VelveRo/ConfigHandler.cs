/*
 * Stores display and audio settings in config.ini in the working directory as plain lines. When
 * the file is missing, loadConfig first writes the current values out through saveConfig and then
 * reads them back by fixed line position, so the write order in saveConfig and the read order in
 * loadConfig must stay in step.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;
namespace VelveRo
{
    class ConfigHandler
    {
        public int resolutionWidth = 800;
        public int resolutionHeight = 600;
        public bool isFullScreen = false;
        public float soundVol = .9f;
        public float musicVol = .9f;
        public void loadConfig()
        {
            if (!File.Exists("config.ini"))
            {
                saveConfig();
            }
            TextReader tr = new StreamReader("config.ini");
            string temp = "";
            // The first read discards the [Resolution] header; a non-numeric width or height line
            // makes Convert throw FormatException.
            temp = tr.ReadLine();
            temp = tr.ReadLine();
            resolutionWidth = Convert.ToInt32(temp);
            temp = tr.ReadLine();
            resolutionHeight = Convert.ToInt32(temp);
            temp = tr.ReadLine();
            // A bool is written as "True" or "False", hence the case-insensitive match; any other
            // text leaves isFullScreen at its current value.
            if (string.Equals(temp, "true", StringComparison.OrdinalIgnoreCase))
                isFullScreen = true;
            // These two reads skip the blank separator line and the [Audio] header before the
            // volumes.
            temp = tr.ReadLine();
            temp = tr.ReadLine();
            temp = tr.ReadLine();
            soundVol = (float)Convert.ToDouble(temp);
            temp = tr.ReadLine();
            musicVol = (float)Convert.ToDouble(temp);

            tr.Close();
        }
        public void setResolution(int width, int height)
        {
            resolutionWidth = width;
            resolutionHeight = height;
        }
        public void setFullscreen(bool fullscrn)
        {
            isFullScreen = fullscrn;
        }
        public void saveConfig()
        {
            TextWriter tw = new StreamWriter("config.ini");
            tw.WriteLine("[Resolution]");
            tw.WriteLine(resolutionWidth);
            tw.WriteLine(resolutionHeight);
            tw.WriteLine(isFullScreen);
            tw.WriteLine(" ");
            tw.WriteLine("[Audio]");
            tw.WriteLine(soundVol);
            tw.WriteLine(musicVol);
            tw.WriteLine(" ");
            tw.Close();
        }
    }
}
