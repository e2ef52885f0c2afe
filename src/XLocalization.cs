/*
 * Holds the game's Russian UI texts in one fixed table that Get reads; GameMenu takes its
 * end-dialog title and question from it.
 */
using System.Collections.Generic;

public static class XLocalization
{
    static readonly Dictionary<string, string> texts = new Dictionary<string, string>
    {
        { "VK_game_group", "Группа игры ВКонтакте" },
        { "VK_group_gamevk", "Группа игровой площадки ВКонтакте" },
        { "VK_invite_text", "Присоединяйся ко мне в игре!" },
        { "GameMenu_win", "Победа!" },
        { "GameMenu_lose", "Вы проиграли" },
        { "GameMenu_replay", "Сыграть ещё раз?" },
    };

    /// <summary>
    /// An unknown key comes back as it is.
    /// </summary>
    public static string Get(string key)
    {
        string text;
        // The null check comes first because TryGetValue throws on a null key; a null key returns
        // null instead.
        if (key != null && texts.TryGetValue(key, out text))
            return text;
        return key;
    }
}
