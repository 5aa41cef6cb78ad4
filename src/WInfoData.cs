/*
 * Holds texts and two actions; closeableByPressingBack defaults to true and hasCloseButton to
 * false.
 */
using System;

public class WInfoData
{
    public string title;
    public string message;
    public string posButtonText;
    public string negButtonText;
    public Action posAction;
    public Action negAction;
    public bool hasCloseButton;
    public bool closeableByPressingBack = true;
}
