/*
 * Evaluates an arithmetic expression string of numbers, + - * /, parentheses and spaces, and
 * returns a float. CAl first turns the infix text into postfix order in a queue, using an operator
 * stack and Precedence to decide when stacked operators move to the queue. It then replays the
 * queue on a float stack and applies Cal to each operator. The two phases share only the queue, so
 * the token order in it is the whole contract between them.
 */
using System.Collections;
using System.Collections.Generic;

namespace GameLogic.Config
{
    class CSCfgCal
    {
        public static float CAl(string Expression)
        {
            Stack<string> storeStack = new Stack<string>();
            Queue<string> storeQueue = new Queue<string>();
            int frontCount = 0;
            int postCount = 1;
            float tempNum = 0;
            bool isFloat = false;
            float temp;
            // A number's extent is found by growing the substring from frontCount one character at
            // a time while float.TryParse still succeeds; the first character that makes it fail
            // is taken as an operator at frontCount + postCount - 1. Example "2*(3+4)": "2" parses
            // and "2*" fails, so 2 is queued and '*' is stacked; then '(', 3, '+', 4 and ')' leave
            // the queue as 2 3 4 + *, which evaluates to 14.
            while (postCount <= Expression.Length - frontCount)
            {
                if (float.TryParse(Expression.Substring(frontCount, postCount), out temp))
                {
                    isFloat = true;
                    tempNum = temp;
                    // A number that runs to the end of the string never reaches the failing
                    // branch, so it is queued here and stacked operators are flushed up to any
                    // ')'.
                    if (postCount == Expression.Length - frontCount)
                    {
                        if (float.TryParse(Expression.Substring(frontCount, postCount), out temp))
                        {
                            storeQueue.Enqueue(tempNum.ToString());
                            while (storeStack.Count > 0 && storeStack.Peek() != ")")
                            {
                                storeQueue.Enqueue(storeStack.Pop());
                            }
                        }
                    }
                    postCount++;
                }
                else
                {
                    if (isFloat == true)
                    {
                        isFloat = false;
                        storeQueue.Enqueue(tempNum.ToString());
                    }
                    string sginStr = Expression[frontCount + postCount - 1].ToString();
                    if (sginStr == "(")
                    {
                        storeStack.Push(sginStr);
                    }
                    else if (sginStr == ")")
                    {
                        while (storeStack.Count > 0 && storeStack.Peek() != "(")
                        {
                            storeQueue.Enqueue(storeStack.Pop());
                        }
                        storeStack.Pop();
                    }
                    else if (sginStr != " ")
                    {
                        // Pops stacked operators of equal or higher Precedence and stops at '(' so
                        // a parenthesised group stays intact. Popping on equal precedence makes
                        // 8-2-1 queue as 8 2 - 1 -, which gives 5.
                        while (storeStack.Count > 0 && (Precedence(storeStack.Peek()) >= Precedence(sginStr) && storeStack.Peek() != "("))
                        {
                            storeQueue.Enqueue(storeStack.Pop());
                        }
                        storeStack.Push(sginStr);
                    }
                    // Skips past both the number just queued and the operator character; a space
                    // only advances the scan position.
                    frontCount += postCount;
                    postCount = 1;
                }
            }
            while (storeStack.Count > 0)
            {
                storeQueue.Enqueue(storeStack.Pop());
            }
            float res = 0;
            Stack<float> calStack = new Stack<float>();
            while (storeQueue.Count > 0)
            {
                string str = storeQueue.Dequeue();
                float tmp;
                if (float.TryParse(str, out tmp))
                {
                    calStack.Push(tmp);
                }
                else
                {
                    // Operands come off in reverse order, so b is the right-hand side: the queue 8
                    // 2 - gives 6, not -6.
                    float b = calStack.Pop();
                    float a = calStack.Pop();
                    res = Cal(a, b, str);
                    calStack.Push(res);
                }
            }
            // An empty expression queues nothing, so this Pop throws InvalidOperationException.
            return calStack.Pop();
        }

        private static float Cal(float a, float b, string op)
        {
            switch (op)
            {
                case "+":
                    return a + b;
                case "-":
                    return a - b;
                case "*":
                    return a * b;
                case "/":
                    return a / b;
            }
            // Any operator string other than the four handled above yields 0.
            return 0;
        }

        private static int Precedence(string sign)
        {
            switch (sign)
            {
                case "+":
                    return 0;
                case "-":
                    return 1;
                case "*":
                    return 2;
                case "/":
                    return 3;
                case "^":
                    return 4;
                case "%":
                    return 5;
                case "(":
                    return 6;
            }
            return 0;
        }
    }
}
