/*
 * Holds one product row of a receipt as a view model. The constructor builds the inputs for name,
 * price, count, VAT rate, payment method, payment subject and marking, and registers six of them
 * in a map keyed by tag number that SetTag fills and GetTags exposes. Data changes in name, price
 * and count, and selection changes in the three tag combo boxes, come back through shared handlers
 * that recompute IsEmpty. Price and count changes, and a new VAT rate, also recompute NDS_Summ.
 * IsValid follows the Validator that checks the required inputs, and Dispose detaches the
 * handlers.
 */
using System;
using Brivevex.Core;

namespace Brivevex.Wpf.Types
{
  /// <summary>
  /// The input objects keep the row reachable through their event handlers until Dispose detaches
  /// them.
  /// </summary>
  public class ProductRowDataContext : Brivevex.Wpf.ViewModel.ViewModelBase, Brivevex.Core.Kkt.IKktTagsCollection, IDisposable
  {
    private StringInputParam m_Name;
    private MoneyInput m_Price;
    private ReceiptCountInput m_Count;
    private ComboBoxTagValuesContext m_NDS;
    private ComboBoxTagValuesContext m_PayMethod;
    private ComboBoxTagValuesContext m_Subject;
    private ComboBoxInputData m_MarkerType;
    private MarkerCodeInput m_MarkerCode;
    private MarkerSerialInput m_MarkerSerial;
    private bool m_HasMarker;
    private bool m_IsEmpty;
    private bool m_IsValid;
    private bool m_SetMark;
    private ItemCheckMCStatus m_CheckMCSTatus;

    /// <summary>
    /// Collects the not-empty checks that InitInputs registers for name, price, count and the three
    /// tag combo boxes. Its IsValid feeds this row's IsValid.
    /// </summary>
    private Validator m_Validator = new Validator();
    /// <summary>
    /// Сумма изменилась
    /// </summary>
    public event Action<ProductRowDataContext> AmountChanged;

    /// <summary>
    /// Holds the VAT sum that CalcNDS writes as text. It is not in the tag map and has no validator
    /// check.
    /// </summary>
    public MoneyInput NDS_Summ {get; private set;}

    /// <summary>
    /// Set in InitInputs from the selected device's last response; it is true only when the parsed
    /// version equals FfdVersion.v_1_2.
    /// </summary>
    public bool IsFfd12 {get;set;}

    /// <summary>
    /// Maps the selected VAT item back to the NDS enum; its tag value must parse as an int that NDS
    /// defines. The result is null when nothing is selected, the selected item is null, or the text
    /// is not a defined number, and CalcNDS then leaves NDS_Summ unchanged.
    /// </summary>
    public Brivevex.Core.Kkt.NDS? SelectedNDS
    {
      get
      {
        if(NDS.SelectedIndex < 0) return null;
        var selectedItem = NDS.SelectedValue;
        if(selectedItem == null) return null;
        Brivevex.Core.Kkt.NDS? result = null;
        int ndsIntValue = -1;
        if(int.TryParse(selectedItem.KktTagValue, out ndsIntValue)
          && Enum.IsDefined(typeof(Brivevex.Core.Kkt.NDS), ndsIntValue))
        {
          result = (Brivevex.Core.Kkt.NDS?)ndsIntValue;
        }
        return result;
      }
    }

    public Brivevex.Core.Kkt.Commands.CheckMCResponseData CheckMKResponse {get;set;}

    public StringInputParam Name
    {
      get {return m_Name;}
      set
      {
        // The equality guard keeps PropertyChanged from firing when the same input is assigned
        // again. Only the Name setter also recomputes IsEmpty; the other input setters do not.
        if(m_Name == value)
        {
          return;
        }
        m_Name = value;
        OnPropertyChanged("Name");
        IsEmpty = IsEmptyCheck();
      } 
    }

    public MoneyInput Price
    {
      get {return m_Price;}
      set
      {
        if(m_Price == value)
        {
          return;
        }
        m_Price = value;
        OnPropertyChanged("Price");
      } 
    }

    public ReceiptCountInput Count
    {
      get {return m_Count;}
      set
      {
        if(m_Count == value)
        {
          return;
        }
        m_Count = value;
        OnPropertyChanged("Count");
      } 
    }
    /// <summary>
    /// Ставка НДС
    /// </summary>
    public ComboBoxTagValuesContext NDS
    {
      get {return m_NDS;}
      set
      {
        if(m_NDS == value)
        {
          return;
        }
        m_NDS = value;
        OnPropertyChanged("NDS");
      } 
    }

    /// <summary>
    /// Метод оплаты
    /// </summary>
    public ComboBoxTagValuesContext PayMethod
    {
      get {return m_PayMethod;}
      set
      {
        if(m_PayMethod == value)
        {
          return;
        }
        m_PayMethod = value;
        OnPropertyChanged("PayMethod");
      } 
    }

    public ComboBoxTagValuesContext Subject
    {
      get {return m_Subject;}
      set
      {
        if(m_Subject == value)
        {
          return;
        }
        m_Subject = value;
        OnPropertyChanged("Subject");
      } 
    }


    public ComboBoxInputData MarkerType
    {
      get {return m_MarkerType;}
      set
      {
        if(m_MarkerType == value)
        {
          return;
        }
        m_MarkerType = value;
        OnPropertyChanged("MarkerType");
      } 
    }

    public MarkerCodeInput MarkerCode
    {
      get {return m_MarkerCode;}
      set
      {
        if(m_MarkerCode == value)
        {
          return;
        }
        m_MarkerCode = value;
        OnPropertyChanged("MarkerCode");
      } 
    }

    public MarkerSerialInput MarkerSerial
    {
      get {return m_MarkerSerial;}
      set
      {
        if(m_MarkerSerial == value)
        {
          return;
        }
        m_MarkerSerial = value;
        OnPropertyChanged("MarkerSerial");
      } 
    }
    /// <summary>
    /// Признак необходимости проверки маркировки КМ
    /// </summary>
    public bool HasMarker
    {
      get {return m_HasMarker;}
      set
      {
        if(m_HasMarker == value) return;
        m_HasMarker = value;
        OnPropertyChanged("HasMarker");
      }
    }

    /// <summary>
    /// True while any required part of the row is missing. IsEmptyCheck recomputes it from the
    /// input and selection handlers.
    /// </summary>
    public bool IsEmpty 
    {
      get {return m_IsEmpty;}
      set
      {
        if(m_IsEmpty == value) return;
        m_IsEmpty = value;
        OnPropertyChanged("IsEmpty");
      }
    }

    /// <summary>
    /// Mirrors the Validator's IsValid through Validator_PropertyChanged, so a value assigned here
    /// is replaced on the validator's next IsValid change.
    /// </summary>
    public bool IsValid
    {
      get {return m_IsValid;}
      set
      {
        if(m_IsValid == value) return;
        m_IsValid = value;
        OnPropertyChanged("IsValid");
      }
    }

    public bool SetMark
    {
      get {return m_SetMark;}
      set
      {
        if(m_SetMark == value) return;
        m_SetMark = value;
        OnPropertyChanged("SetMark");
      }
    }

    public ItemCheckMCStatus CheckMCSTatus
    {
      get {return m_CheckMCSTatus;}
      set
      {
        if(m_CheckMCSTatus == value) return;
        m_CheckMCSTatus = value;
        OnPropertyChanged("CheckMCSTatus");
      }
    }

    /// <summary>
    /// Maps tag numbers to the row's tag-bearing inputs. The field initializer runs before the
    /// constructor body, so InitInputs can add to it. Dictionary.Add throws on a duplicate key, so
    /// InitInputs must run only once per row.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, Brivevex.Core.Kkt.ITag> m_KeyValuePairs 
      = new System.Collections.Generic.Dictionary<int, Brivevex.Core.Kkt.ITag>();
    public ProductRowDataContext()
    {
      // InitInputs runs first because it creates the inputs and registers their checks with
      // m_Validator before the row starts listening to the validator.
      InitInputs();
      SubscribeValidator(m_Validator, true);
    }

    private void InitInputs()
    {
      m_Name = new StringInputParam();
      // Name is stored in the field directly, so neither PropertyChanged nor the Name setter's
      // IsEmpty recomputation runs here.
      this.m_KeyValuePairs.Add(1030, Global.AsStringTagContainer(this.m_Name, 1030));
      m_Name.AllowEmptyInput = false;
      m_Validator.AddNotEmptyInputCheck(m_Name);
      SubscribeDataChanged(m_Name, true);

      // Reads App.Context.SelectedKkt.LastResponse, so a selected device with a last response must
      // exist when a row is created.
      IsFfd12 = App.Context.SelectedKkt.LastResponse.ParseFfdVersion() == Brivevex.Core.Kkt.ENUMS.FfdVersion.v_1_2;
      // Ставка НДС
      NDS = new ComboBoxTagValuesContext(1199);
      // Each item carries tag 1199 and the post value of one NDS member, which SelectedNDS later
      // parses back into the enum. Any member offered here must have a case in CalcNDS, or CalcNDS
      // throws when it is selected.
      NDS.ValuesCollection = new ComboBoxTagValuesCollection
      {
        new InputParams.TagValueStringInputComboboxItem(1199)
        {
          Title = "НДС 10%",
          Value = Brivevex.Core.Kkt.NDS._10.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1199)
        {
          Title = "НДС 20%",
          Value = Brivevex.Core.Kkt.NDS._20.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1199)
        {
          Title = "НДС 0%",
          Value = Brivevex.Core.Kkt.NDS._0.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1199)
        {
          Title = "НДС не облагается",
          Value = Brivevex.Core.Kkt.NDS.No.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1199)
        {
          Title = "Вычисленный НДС 10% от 110% суммы",
          Value = Brivevex.Core.Kkt.NDS._10_110.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1199)
        {
          Title = "Вычисленный НДС 20% от 120% суммы",
          Value = Brivevex.Core.Kkt.NDS._20_120.ToPostValue(),
        }
      };
      // The combo context itself goes into the tag map under 1199, while the selection handler is
      // attached to its values collection. The same map, subscribe and validator steps repeat for
      // payment method and subject.
      this.m_KeyValuePairs.Add(1199, NDS);      
      SubscribeCollection(NDS.ValuesCollection, true);
      NDS.AllowEmptyInput = false;
      m_Validator.AddNotEmptyComboBox(NDS);
            
      //Метод расчета
      PayMethod = new ComboBoxTagValuesContext(1214);
      PayMethod.ValuesCollection = new ComboBoxTagValuesCollection
      {
        new InputParams.TagValueStringInputComboboxItem(1214)
        {
          Title = "Предоплата 100%",
          Value = Brivevex.Core.Kkt.PAYMENT.ADVANCED_PAYMENT_100.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1214)
        {
          Title = "Предоплата",
          Value = Brivevex.Core.Kkt.PAYMENT.ADVANCED_PAYMENT.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1214)
        {
          Title = "Аванс",
          Value = Brivevex.Core.Kkt.PAYMENT.IMPREST.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1214)
        {
          Title = "Полный расчет",
          Value = Brivevex.Core.Kkt.PAYMENT.FULL_SETTLE.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1214)
        {
          Title = "Частичный расчет",
          Value = Brivevex.Core.Kkt.PAYMENT.PARTIAL_SETTLE_AND_CREDIT.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1214)
        {
          Title = "Передача в кредит",
          Value = Brivevex.Core.Kkt.PAYMENT.CREDIT.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1214)
        {
          Title = "Оплата в кредит",
          Value = Brivevex.Core.Kkt.PAYMENT.CREDIT_PAYMENT.ToPostValue(),
        }
      };
      this.m_KeyValuePairs.Add(1214, PayMethod);      
      SubscribeCollection(PayMethod.ValuesCollection, true);
      PayMethod.AllowEmptyInput = false;
      m_Validator.AddNotEmptyComboBox(PayMethod);

      // Предмет расчета
      Subject = new ComboBoxTagValuesContext(1212);
      Subject.ValuesCollection = new ComboBoxTagValuesCollection
      {
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Товар",
          Value = Brivevex.Core.Kkt.SUBJECT.PRODUCT.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Подакцизный товар",
          Value = Brivevex.Core.Kkt.SUBJECT.EXCISE_PRODUCT.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Работа",
          Value = Brivevex.Core.Kkt.SUBJECT.WORK.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Услуга",
          Value = Brivevex.Core.Kkt.SUBJECT.SERVICE.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Ставка азартной игры",
          Value = Brivevex.Core.Kkt.SUBJECT.GAMBLING_ENTRY.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Выигрыш азартной игры",
          Value = Brivevex.Core.Kkt.SUBJECT.GAMBLING_WIN.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Лотерейный билет",
          Value = Brivevex.Core.Kkt.SUBJECT.LOTTERY_ENTRY.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Выигрыш лотереи",
          Value = Brivevex.Core.Kkt.SUBJECT.LOTTERY_WIN.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Предоставление РИД",
          Value = Brivevex.Core.Kkt.SUBJECT.GRANTING_RI.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Платеж",
          Value = Brivevex.Core.Kkt.SUBJECT.PAYMENT.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Агентское вознаграждение",
          Value = Brivevex.Core.Kkt.SUBJECT.AGENT_PAYMENT.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Составной предмет расчета",
          Value = Brivevex.Core.Kkt.SUBJECT.COMPLEX.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Иной предмет расчета",
          Value = Brivevex.Core.Kkt.SUBJECT.OTHER.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Имущественное право",
          Value = Brivevex.Core.Kkt.SUBJECT.PROPERTY.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Внереализационный доход",
          Value = Brivevex.Core.Kkt.SUBJECT.NON_OPER_INCOME.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Страховые взносы",
          Value = Brivevex.Core.Kkt.SUBJECT.INSURANCE.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Торговый сбор",
          Value = Brivevex.Core.Kkt.SUBJECT.SALES_TAX.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Курортный сбор",
          Value = Brivevex.Core.Kkt.SUBJECT.RESORT_TAX.ToPostValue(),
        },
        new InputParams.TagValueStringInputComboboxItem(1212)
        {
          Title = "Залог",
          Value = Brivevex.Core.Kkt.SUBJECT.PAWN.ToPostValue(),
        }
      };
      this.m_KeyValuePairs.Add(1212, Subject);      
      SubscribeCollection(Subject.ValuesCollection, true);
      Subject.AllowEmptyInput = false;
      m_Validator.AddNotEmptyComboBox(Subject);

      // Маркировка 021
      MarkerType = new ComboBoxInputData();
      // The marking type list has a single item with value "0", preselected at index 0. Like
      // MarkerCode and MarkerSerial, it is neither in the tag map nor subscribed to data changes,
      // so it never affects IsEmpty, the validator or GetTags.
      MarkerType.ValuesCollection = new ComboBoxBoolParamsCollection
      {
        new ComboBoxBoolValueParam
        {
          Title = "Общая",
          Value = "0",
        }
      };
      MarkerType.ValuesCollection.SelectedIndex = 0;

      // Маркировка 1162 штриход кода маркировки
      MarkerCode = new MarkerCodeInput();
      // DataTable Matrix
      MarkerSerial = new MarkerSerialInput();

      // Price and count are the only inputs whose data changes drive AmountChanged and CalcNDS,
      // through InputContext_DataChanged.
      Price = new MoneyInput();
      Price.AllowEmptyInput = false;
      SubscribeDataChanged(Price, true);
      this.m_KeyValuePairs.Add(1079, Global.AsStringTagContainer(this.Price, 1079));
      m_Validator.AddNotEmptyInputCheck(Price);

      Count = new ReceiptCountInput();
      // Count rejects zero as well as empty input, while Price only rejects empty input.
      Count.AllowZeroInput = false;
      Count.AllowEmptyInput = false;
      SubscribeDataChanged(Count, true);
      this.m_KeyValuePairs.Add(1023, Global.AsStringTagContainer(this.Count, 1023));
      m_Validator.AddNotEmptyInputCheck(Count);

      // Created without tag registration or a validator check; only CalcNDS writes to it.
      NDS_Summ = new MoneyInput();
    }

    /// <summary>
    /// One method serves both the constructor and Dispose: true attaches the shared selection
    /// handler and false detaches it. A null collection is ignored.
    /// </summary>
    private void SubscribeCollection<TItem>
      (ComboBoxValuesInputParamsCollection<TItem> collection, bool subscribe)
      where TItem: ComboBoxBoolValueParam
    {
      if(collection == null)
      {
        return;
      }
      if(subscribe)
      {
        collection.SelectedIndexChanged += Collection_SelectedIndexChanged;
      }
      else
      {
        collection.SelectedIndexChanged -= Collection_SelectedIndexChanged;
      }
    }

    /// <summary>
    /// Same pattern for the DataChanged event of text inputs. Price and Count are accepted here as
    /// StringInputParam.
    /// </summary>
    private void SubscribeDataChanged(StringInputParam inputContext, bool subscribe)
    {
      if(inputContext == null)
      {
        return;
      }
      if(subscribe)
      {
        inputContext.DataChanged += InputContext_DataChanged;
      }
      else
      {
        inputContext.DataChanged -= InputContext_DataChanged;
      }
    }

    /// <summary>
    /// Price and count changes raise AmountChanged before CalcNDS runs, so AmountChanged handlers
    /// still see the previous NDS_Summ. Every data change, including a name edit, recomputes
    /// IsEmpty.
    /// </summary>
    private void InputContext_DataChanged(InputParamData obj)
    {
      if(obj == this.Price || obj == this.Count)
      {
        AmountChanged?.Invoke(this);
        CalcNDS();
      }
      IsEmpty = IsEmptyCheck();
    }

    /// <summary>
    /// Raised by the VAT, payment method and subject collections. All three re-evaluate IsEmpty,
    /// and only a VAT change recomputes the VAT sum.
    /// </summary>
    private void Collection_SelectedIndexChanged(object sender)
    {
      IsEmpty = IsEmptyCheck();

      if(sender == NDS.ValuesCollection)
      {
        CalcNDS();
      }
    }

    /// <summary>
    /// Итоговая сумма продукта
    /// </summary>
    public long Amount
    {
      get
      {
        // The result is zero if either input is zero; otherwise it is the product of the two
        // AsLong values. For example, 15000 and 3 give 45000, in whatever units AsLong returns.
        if(this.Price.IsZero || this.Count.IsZero)
        {
          return 0;
        }
        return this.Price.AsLong() * Count.AsLong();
      }
    }

    /// <summary>
    /// Checks VAT, marker data (only when HasMarker is set), payment method, subject, name, count
    /// and price in that order, and returns true at the first missing one. After Dispose the combo
    /// fields are null, so the row then reads as empty.
    /// </summary>
    private bool IsEmptyCheck()
    {
      if(m_NDS == null || m_NDS.IsEmpty) return true;
      if(m_HasMarker)
      {
        if(!ValidateMarkerData()) return true;
      }      
      if(m_PayMethod == null || m_PayMethod.IsEmpty) return true;
      if(m_Subject == null || m_Subject.IsEmpty) return true;
      if(m_Name == null || m_Name.IsEmpty) return true;
      if(this.Count.IsEmpty) return true;
      if(this.Price.IsEmpty) return true;
      return false;
    }
    /// <summary>
    /// Подписывается на событие АвтоВалидации контекста информации ключа
    /// </summary>
    private void SubscribeValidator(Validator validator, bool subscribe)
    {
      if(validator == null) return;     
      if(subscribe)
      {
        validator.PropertyChanged += Validator_PropertyChanged;
      }
      else
      {
        validator.PropertyChanged -= Validator_PropertyChanged;
      }
    }

    private void Validator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if(e.PropertyName == "IsValid")
      {
        // A sender that is not a Validator gives false; changes to other validator properties are
        // ignored.
        IsValid = (sender as Validator)?.IsValid ?? false;
      }
    }

    private bool ValidateMarkerData()
    {
      return true;
    }

    /// <summary>
    /// Each combo context is detached from its collection, disposed and set to null. The null
    /// checks therefore make a second call skip the combo contexts.
    /// </summary>
    public void Dispose()
    {
      // При выходе в меню нужно отписаться у всех контекстов.      
      try
      {
        if(m_NDS != null)
        {
          SubscribeCollection(m_NDS?.ValuesCollection, false);
          m_NDS.Dispose();
          m_NDS = null;
        }
        if(m_PayMethod != null)
        {
          SubscribeCollection(m_PayMethod?.ValuesCollection, false);
          m_PayMethod.Dispose();
          m_PayMethod = null;
        }
        if(m_Subject != null)
        {
          SubscribeCollection(m_Subject?.ValuesCollection, false);
          m_Subject.Dispose();
          m_Subject = null;
        }
        if(m_MarkerType != null)
        {
          SubscribeCollection(m_MarkerType?.ValuesCollection, false);
          m_MarkerType.Dispose();
          m_MarkerType = null;
        }

        // Price, count and name only lose the DataChanged handler; these objects are not disposed
        // here.
        SubscribeDataChanged(m_Price, false);

        SubscribeDataChanged(m_Count, false);

        SubscribeDataChanged(m_Name, false);

        m_Validator.Dispose();
        SubscribeValidator(m_Validator, false);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Writes the VAT sum for the selected rate into NDS_Summ as text, computed from the decimal
    /// price and count; with no rate selected it returns without touching NDS_Summ.
    /// Math.Round(decimal, 2) rounds midpoints to even, so 0.125 becomes 0.12, and ToString uses
    /// the current culture's decimal separator.
    /// </summary>
    private void CalcNDS()
    {
      var selectedNDS = SelectedNDS;
      if(!selectedNDS.HasValue) return;
      if(this.Price.IsZero || this.Count.IsZero)
      {
        this.NDS_Summ.Data = "0";
      }
      switch(selectedNDS.Value)
      {
        case Brivevex.Core.Kkt.NDS._20: 
          // The 20% of price times count is rounded to 2 places. Example: price 150.00 and count 3
          // give 450 / 100 * 20 = 90.00.
          this.NDS_Summ.Data = Math.Round(this.Price.AsDecimal() * this.Count.AsDecimal() / 100 * 20, 2).ToString();
          break;
        case Brivevex.Core.Kkt.NDS._20_120:
          // The calculated rates take the share of VAT included in the amount: 450 * 20 / 120 = 75.00.
          this.NDS_Summ.Data = Math.Round(this.Price.AsDecimal() * this.Count.AsDecimal() * 20 / 120, 2).ToString();
          break;
        // Example: price 150.00 and count 3 give 450 / 100 * 10 = 45.00.
        case Brivevex.Core.Kkt.NDS._10:
          this.NDS_Summ.Data = Math.Round(this.Price.AsDecimal() * this.Count.AsDecimal() / 100 * 10, 2).ToString();
          break;
        // The included share: 440 * 10 / 110 = 40.00.
        case Brivevex.Core.Kkt.NDS._10_110:
          this.NDS_Summ.Data = Math.Round(this.Price.AsDecimal() * this.Count.AsDecimal() * 10 / 110, 2).ToString();
          break;
        case Brivevex.Core.Kkt.NDS._0:
        case Brivevex.Core.Kkt.NDS.No:
          // For 0% and no-VAT, the field receives the full price times count, not a zero tax:
          // the receipt sends these sums as its amounts at 0% (1104) and without VAT (1105).
          this.NDS_Summ.Data = Math.Round(this.Price.AsDecimal() * this.Count.AsDecimal(), 2).ToString();
          break;
        // Any other NDS member throws, so every value the VAT list offers needs a case here.
        default:
          throw new System.ArgumentException("NDS: "+selectedNDS.Value.ToString());
      }      
    }

    /// <summary>
    /// Null tags and numbers missing from the map are ignored. A known number is mapped by
    /// TagHelper.MapTag onto the stored input; for example, tag 1079 targets the Price container.
    /// </summary>
    public void SetTag(Core.Kkt.ITag tag)
    {
      if(tag == null) return;
      if(m_KeyValuePairs.ContainsKey(tag.Number))
      {
        Core.Kkt.TagHelper.MapTag(tag, m_KeyValuePairs[tag.Number]);
      }
    }

    /// <summary>
    /// Yields the six map entries (1030, 1199, 1214, 1212, 1079, 1023) in dictionary order;
    /// NDS_Summ and the marking inputs are not included.
    /// </summary>
    public System.Collections.Generic.IEnumerable<Core.Kkt.ITag> GetTags()
    {
      return m_KeyValuePairs?.Values ?? System.Linq.Enumerable.Empty<Brivevex.Core.Kkt.ITag>();
    }
  }
}
