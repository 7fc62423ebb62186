using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's fixed data: the unlockable item names (GameManager sizes its saved unlock lists by
/// them) and the theme palettes. Theme tag i is recoloured with palette entry i
/// (TSUIController.UpdateThemeDisplay); level objects use fixed slots (UpdateLevelThemeDisplay).
/// </summary>
public class GameDataController : MonoBehaviour {

    public List<string> SkinNameList = new List<string>();
    public List<string> MusicNameList = new List<string>();
    public List<string> SoundNameList = new List<string>();

    /// <summary>
    /// Tags recoloured by UpdateThemeDisplay, in palette order.
    /// </summary>
    public List<string> listThemeTags = new List<string>();

    /// <summary>
    /// One palette per theme (0 to 10), 15 colours each. Slots: 0 background, 1 ball and level
    /// numbers, 2 reflecting blocks and fans, 3 end point, sight, guides and arrows, 4 buttons,
    /// 5 saw colliders and fire, 6 panels, 7 switches, 8 gold effects, 9 text, 10 frames,
    /// 11 shadows, 12 to 14 saw colour types 1 to 3 (14 also the switch types).
    /// </summary>
    public List<List<Color>> themeColors = new List<List<Color>>();

    public static GameDataController s_instance;

    public static GameDataController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<GameDataController>();
            }
            // A caller's Awake may run before this one's, so the data is built on first use too.
            if (s_instance != null && s_instance.SkinNameList.Count == 0)
            {
                s_instance.AddList();
            }
            return s_instance;
        }
    }

    void Awake()
    {
        if (SkinNameList.Count == 0)
        {
            AddList();
        }
    }

    /// <summary>
    /// Builds every list afresh, so calling it again (as the theme context menus do) adds no copies.
    /// </summary>
    public void AddList()
    {
        SkinNameList = new List<string> { "Classic", "Ocean", "Paper", "Forest", "Candy", "Desert", "Night", "Ice", "Lava", "Mono", "Neon" };
        MusicNameList = new List<string> { "Calm", "Breeze", "Pulse" };
        SoundNameList = new List<string> { "Classic", "Soft", "Retro" };
        listThemeTags = new List<string> { "Theme_Bg", "Theme_Ball", "Theme_Block", "Theme_Main", "Theme_Button", "Theme_Danger", "Theme_Panel", "Theme_Switch",
            "Theme_Gold", "Theme_Text", "Theme_Frame", "Theme_Shadow", "Theme_Saw1", "Theme_Saw2", "Theme_Saw3" };
        themeColors = new List<List<Color>>();
        foreach (string palette in new string[] {
            "1B2631 FFFFFF 5D6D7E 48C9B0 2E86C1 E74C3C 212F3D F4D03F F5B041 ECF0F1 85929E 17202A EC7063 AF7AC5 F39C12", // 0 Classic
            "0B3C5D F2F7FA 328CC1 7FDBDA 1D65A6 FF6B6B 0E4A70 FFD166 FFC857 E0F2FE 72A1C2 08283E FF8C8C C77DFF FF9F1C", // 1 Ocean
            "F4F1EA 2D2A26 A39E93 3D8C7A 5C7AEA D64545 E8E2D6 E0A100 E6A23C 3A3632 C4BDB0 D9D2C3 E06666 8E6CC4 E8872E", // 2 Paper
            "1E3A2B F1F8E9 6B8F71 A8E6A1 3E7C47 E4572E 24463A F3D250 F6C343 E6F2E1 8DAA91 142A1F F07167 B392AC F4A259", // 3 Forest
            "FDE2E4 5A2A4A E2A0C0 7B5EA7 F28AB2 E63946 FAD2E1 F9C74F F4A300 4A2040 D8A7CA F1C0D4 EF476F 8338EC FB8500", // 4 Candy
            "F2D7A6 4A2F1B C49A6C 2A7F62 D9822B B23A48 E9C891 3D5A80 E09F3E 3E2A18 B58B5A D8B98A C0392B 7D5BA6 D35400", // 5 Desert
            "0D0D1A E0E0FF 3A3A5C 9D8CFF 4B3F9E FF4D6D 15152B FFE66D FFD23F C9C9F2 5A5A8A 07070F FF5C8A 6EE7F9 FF9F43", // 6 Night
            "E8F4F8 1F3B4D 9CC9DA 2B8CBE 5FB4D9 E85D75 D4EAF2 F2B134 F0B429 1B3442 A9CFDD C2DEE8 F26B83 7B6CF6 F59E42", // 7 Ice
            "2B0F0E FFE8D6 7A3B2E FF9F1C C0392B FF3B30 3A1513 FFD000 FFB703 FFD6BA 9E5A4A 1A0807 FF5E3A E056FD FFA41B", // 8 Lava
            "FFFFFF 111111 BDBDBD 333333 757575 E53935 F2F2F2 616161 FFB300 212121 9E9E9E E0E0E0 424242 757575 9E9E9E", // 9 Mono
            "0A0A0A F8F8F8 2D2D2D 39FF14 00E5FF FF073A 141414 FFF01F FFD700 E0E0E0 5C5C5C 000000 FF10F0 00FFFF FF6EC7", // 10 Neon
        })
        {
            List<Color> colors = new List<Color>();
            foreach (string hex in palette.Split(' '))
            {
                int rgb = Convert.ToInt32(hex, 16);
                colors.Add(new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1f));
            }
            themeColors.Add(colors);
        }
    }
}
