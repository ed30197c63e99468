using System.IO;
using UnityEngine;

namespace Utility
{
    public class BotNames
    {
        private static TextAsset BotNameList;

        /// <summary>
        /// Picks a random line from the BotNames text resource by reading lines sequentially.
        /// </summary>
        public static string GetRandomBotName()
        {
            if (BotNameList == null)
            {
                BotNameList = Resources.Load<TextAsset>("BotNames");
            }

            StringReader textStream = new StringReader(BotNameList.text);

            // The range excludes 9552, so the draw reads lines 1 to 9551 and returns the last one
            // read; a file shorter than the draw yields null.
            int randomNumber = UnityEngine.Random.Range(1, 9552);
            string returnValue = string.Empty;

            for (int i = 0; i < randomNumber; i++)
            {
                returnValue = textStream.ReadLine();
            }

            return returnValue;
        }
    }
}
