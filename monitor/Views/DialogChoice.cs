/*
 * Three-way dialog result: cancelled, primary button or secondary button.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using FenteLix.Models;
using FenteLix.Services;
using FenteLix.ViewModels;

namespace FenteLix.Views;

public enum DialogChoice { Cancel, Primary, Secondary }
